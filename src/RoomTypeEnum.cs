/// <summary>
/// Room type codes (RoomDto.romeTypeCode). The callers name 100 主卧, 101 客厅, 102 餐厅, 106 次卧,
/// 110 客餐厅, 115 儿童房, 700 总裁办 and 704 会议室; the other codes follow the order of
/// ShareMethods.Returnroomproperties within those runs.
/// </summary>
public enum RoomTypeEnum
{
    ZhuWo = 100, KeTing = 101, CanTing = 102, ChuFang = 103, ShuFang = 104, CangChuShi = 105, CiWo = 106,
    KeCanTing = 110,
    ERTONGFANG = 115, WEIYU = 116, ZhuWei = 117, CiWei = 118, GuoDao = 119, XiuXianYangTai = 120,
    ShengHuoYangTai = 121, ChuZiCanT = 122,
    YiJu = 201, ErJu = 202, SanJu = 203, SiJu = 204, WuJu = 205, LiuJu = 206,
    LaoBanJian = 700, QianTai = 701, BanGongQu = 702, ZhiYuanShi = 703, HuiYiShi = 704, JieDaiShi = 705,
    XiuXiJ = 706, ShiYanShi = 707, JiaoSHi = 708, LiTang = 709, TuShuGuan = 710, SHenPanTing = 711,
    DuoMeiTBanGongShi = 712,
    MINYONG = 800, BANGONG = 801, OTHER = 999
}
