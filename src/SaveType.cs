/// <summary>
/// How a save goes (PCController.saveStatus and SaveDataBaseDto.DisplayType): FastSave (0)
/// saves at once for the chosen client, Noraml (1) opens the save form after the save.
/// </summary>
public enum SaveType
{
    FastSave = 0,
    Noraml = 1
}
