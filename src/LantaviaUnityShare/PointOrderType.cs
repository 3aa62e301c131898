namespace LantaviaUnityShare
{
    /// <summary>
    /// Axis along which two walls lie over each other.
    /// </summary>
    public enum PointOrderType
    {
        /// <summary>
        /// The walls do not overlap.
        /// </summary>
        Order_NULL = 0,

        /// <summary>
        /// Both walls run along y at the same x and their spans overlap.
        /// </summary>
        Order_x = 1,

        /// <summary>
        /// Both walls run along x at the same y and their spans overlap.
        /// </summary>
        Order_y = 2
    }
}
