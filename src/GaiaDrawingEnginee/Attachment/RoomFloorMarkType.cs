namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Kinds of RoomFloorMark. As with AttachmentType, the further names of a kind are aliases of
    /// its first name.
    /// </summary>
    public enum RoomFloorMarkType
    {
        /// <summary>下水位</summary>
        DrainPipe,
        /// <summary>柱子</summary>
        Pillar,
        /// <summary>马桶位</summary>
        ToiletCenterLine,
        /// <summary>地漏位</summary>
        SewerLine,
        /// <summary>上水位</summary>
        WaterLine,
        /// <summary>燃气管</summary>
        GasPipe,
        WashingMachineFloor,
        BalconyArea,
        JiuGeXian,
        RuShuiKou,
        TiJiaoXian,
        VerticalInlaid,
        XiaoDouXian,
        pinhuaxiantiao,
        /// <summary>地脚线: skirting.</summary>
        地脚线,

        WaterDrain = DrainPipe,
        WaterInPoint = DrainPipe,
        WaterLevelUnder = DrainPipe,
        PillarPoint = Pillar,
        MultipleTube = Pillar,
        Toilet = ToiletCenterLine,
        CommodePoint = ToiletCenterLine,
        DrainHole = ToiletCenterLine,
        FloorDrain = SewerLine,
        FloorDrainPoint = SewerLine,
        WaterSupply = WaterLine,
        WaterOutPoint = WaterLine,
        WaterLevelAbove = WaterLine,
        FuelGasPipePoint = GasPipe,
        脚线 = 地脚线
    }
}
