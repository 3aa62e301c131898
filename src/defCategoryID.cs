/// <summary>
/// Category IDs that the AI dining and meeting room builders look for. The dining ones are the
/// codes AIRoomLivingroom uses (餐桌 1110, 餐椅 1115, 餐边柜 1120, 背景墙 7110); the server's codes
/// of the meeting furniture are not in the program, so these get values no server category has.
/// </summary>
public enum defCategoryID
{
    codc_ctbjzi = 1110,
    cy_canyi = 1115,
    bbg_biango = 1120,
    ctbjq_ctbjq = 7110,
    hyz_huiyizhuo = -101,
    bl_bolizhuo = -102,
    hyy_huiyiyi = -103,
    tyq_touyingqiang = -104,
    hz_hongzhuo = -105,
    cz_chouzi = -106,
    bl_boliyi = -107,
    jz_jiazi = -108
}
