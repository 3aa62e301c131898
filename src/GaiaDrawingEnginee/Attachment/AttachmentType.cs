namespace GaiaDrawingEnginee.Attachment
{
    /// <summary>
    /// Kinds of DoubleFaceAttachment. The program names several kinds under more than one name
    /// (English, pinyin, Chinese, older names); each further name is an alias of the kind's first
    /// name, so every spelling compares equal to what the engine stores.
    /// </summary>
    public enum AttachmentType
    {
        /// <summary>门: a door; the entrance door has IsEntrance set.</summary>
        Door,
        /// <summary>平开窗: casement window.</summary>
        Window,
        /// <summary>落地窗: French window (balcony door).</summary>
        BalconyDoor,
        /// <summary>飘窗: bay window.</summary>
        BayWindow,
        /// <summary>洞: an opening in the wall.</summary>
        OtherHole,
        /// <summary>L形飘窗: a window round a corner, its second leg (LWinB) on the next wall.</summary>
        LWin,
        /// <summary>垭口: archway.</summary>
        GateWay,
        推拉门,
        Balcony,
        CircleWindow,
        ClosingWindow,
        ClosingFalngWall,
        DrawingLine,
        DoubleFaceWall,
        DeepCloset,
        Paperings,
        exhaustFan,
        HalfWallLwin,

        AT_门 = Door,
        门 = Door,
        EntranceDoor = Door,
        OtherWindow = Window,
        CasementWindow = Window,
        平开窗 = Window,
        窗 = Window,
        PingKai = Window,
        PingKaiWin = Window,
        pingkaichuang = Window,
        AT_推拉窗 = Window,
        FrenchWindow = BalconyDoor,
        FloorWindow = BalconyDoor,
        LeftWeiKeWindow = BalconyDoor,
        LuoDiWin = BalconyDoor,
        AT_落地窗 = BalconyDoor,
        TuiLa = BalconyDoor,
        tuilachuang = BalconyDoor,
        bayWindow = BayWindow,
        Piao = BayWindow,
        piaochuang = BayWindow,
        PiaoChuangWin = BayWindow,
        AT_飘窗 = BayWindow,
        LeftPianTouWindow = BayWindow,
        Hole = OtherHole,
        Cavity = OtherHole,
        hole_Door = OtherHole,
        AT_无线障碍物 = OtherHole,
        Lwin = LWin,
        LWindow = LWin,
        LBayWindow = LWin,
        Lchuang = LWin,
        WinLWinA = LWin,
        DoorOpening = LWin,
        AT_有线障碍物 = LWin,
        LeftTopCornerWindow = LWin,
        ARCHWAY = GateWay
    }
}
