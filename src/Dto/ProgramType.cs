namespace Dto
{
    /// <summary>
    /// Render image types (RoomImage.Type, ImageType) that open in a viewer instead of as a picture.
    /// </summary>
    public enum ProgramType
    {
        /// <summary>
        /// 360 panorama.
        /// </summary>
        treeView = 3,

        /// <summary>
        /// Whole-house walk-through (全屋漫游).
        /// </summary>
        fullViewRabmle = 5
    }
}
