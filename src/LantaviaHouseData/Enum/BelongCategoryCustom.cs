namespace LantaviaHouseData.Enum
{
    /// <summary>
    /// Surfaces a user's custom image can belong to (HouseUsedCustomImage.BelongCategory, compared
    /// in lower case).
    /// </summary>
    public static class BelongCategoryCustom
    {
        public const string wall = "wall";

        public const string floor = "floor";

        /// <summary>
        /// Spelled as the ceiling tag "Celling".
        /// </summary>
        public const string celling = "celling";

        /// <summary>
        /// 踢脚线分区
        /// </summary>
        public const string bodaxianfenqu = "bodaxianfenqu";

        /// <summary>
        /// 腰线分区
        /// </summary>
        public const string yaoxianfenqu = "yaoxianfenqu";
    }
}
