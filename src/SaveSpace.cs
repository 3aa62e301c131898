/// <summary>
/// Values of SaveDataBaseDto.IsShowSaveSucMsg (1 success box, 2 nothing, 3 box that hides by
/// itself): WhileDesign is the save made during design, whose notice goes away by itself.
/// </summary>
public enum SaveSpace
{
    WhileDesign = 3
}
