/// <summary>
/// Furniture category IDs (RoomProductDto.categoryID) that the 3D loader treats apart. 床 and 边几
/// are the codes the AI room builders use (1010, 1020) and 窗帘盒 the curtain-box code (22270);
/// the server's codes of the ceiling devices are not in the program, so these get values no
/// server category has and their special cases stay unused.
/// </summary>
public enum e_JiaJuCategory
{
    床 = 1010,
    边几 = 1020,
    窗帘盒 = 22270,
    查米漏斗 = -1,
    浴霸 = -2,
    浴霸2 = -3,
    空调 = -4,
    空调_小风管 = -5,
    空调_大风管 = -6,
    新风 = -7,
    换气设备 = -8,
    空调管 = -9
}
