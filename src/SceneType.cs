/// <summary>
/// Build indices of the scenes, as ZFTools.IsCurrentScene takes them (an int): 0 is
/// Scene_Personal, 1 is Scene_HouseLayout, the design scene.
/// </summary>
public static class SceneType
{
    public const int HouseLayout = 1;
}
