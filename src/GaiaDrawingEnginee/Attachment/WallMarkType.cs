namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Kinds of WallMark. As with AttachmentType, the further names of a kind (the editor's
    /// "...Point" names, the pinyin prefab names) are aliases of its first name.
    /// </summary>
    public enum WallMarkType
    {
        None,
        Unknow,
        /// <summary>壁挂炉</summary>
        GasBoiler,
        /// <summary>开关</summary>
        Switch,
        /// <summary>空调孔</summary>
        AirconditionerHole,
        /// <summary>暖气片</summary>
        Radiator,
        /// <summary>强电箱</summary>
        StrongElecticBox,
        /// <summary>燃气表</summary>
        GasMeter,
        /// <summary>弱电箱</summary>
        WeakElecticBox,
        /// <summary>三孔</summary>
        ThreeHole,
        /// <summary>水表</summary>
        WaterMeter,
        /// <summary>网口</summary>
        NetworkPort,
        /// <summary>五孔</summary>
        FiveHole,
        /// <summary>有线</summary>
        WiredTelevision,
        /// <summary>房梁: hangs from the ceiling.</summary>
        HouseBeam,
        /// <summary>墙柱: wall column, full room height.</summary>
        WallPole,
        /// <summary>烟道: flue, full room height.</summary>
        SmokeExhause,
        Column,
        Floordrain,
        Hightwindow,
        Window,
        MainPipe,
        Flue,
        Meter,
        DVPipe,
        HXPMachine,
        HX_H,
        ZX,
        ZX_V,
        CeilingHungMark,
        CommonDoor,
        CommonWindows,
        ConstructDoor,
        CXLWallColumn,
        WallDoubleColumnCornerMark,
        LightSlotBelow,
        LightSlotTop,
        PassageOpeningMark,
        PassageReservedMark,
        RoomShadowWall,
        RoomWindow,
        BackWindow,
        FaceSill,
        FaceWindow,
        ThreeAntiElevator,
        TwoAntiElevator,
        TopCornice3D,
        BaseboardUnder3D,
        doorHole,
        windowHole,
        墙脚线,

        BoilerPoint = GasBoiler,
        BiGuaLu = GasBoiler,
        TerminalPoint = Switch,
        KaiGuangWeiZhi = Switch,
        AirConditioningPoint = AirconditionerHole,
        KongTiaoWeiZhi = AirconditionerHole,
        HeatingPoint = Radiator,
        NuanQiPian = Radiator,
        Hotpipe = Radiator,
        PowerBoxPoint = StrongElecticBox,
        RuoDianXiang2 = StrongElecticBox,
        GasMeterPoint = GasMeter,
        RanQiBiao = GasMeter,
        SocketPoint = WeakElecticBox,
        RuoDianXiang = WeakElecticBox,
        ThreeHolesPoint = ThreeHole,
        SanKong = ThreeHole,
        WaterMeterPoint = WaterMeter,
        ShuiBiao = WaterMeter,
        NetworkPortPoint = NetworkPort,
        WangKou = NetworkPort,
        FiveHolesPoint = FiveHole,
        WuKong = FiveHole,
        WirelessPoint = WiredTelevision,
        YouXian = WiredTelevision,
        BeamPoint = HouseBeam,
        Beam = HouseBeam,
        PillarPoint = WallPole,
        WallLayer = WallPole,
        VentPoint = SmokeExhause,
        Luomen = SmokeExhause
    }
}
