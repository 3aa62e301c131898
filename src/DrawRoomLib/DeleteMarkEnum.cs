namespace DrawRoomLib
{
    /// <summary>
    /// Values of DeleteStatus in the saved house data, as plain ints so they compare with the field.
    /// </summary>
    public static class DeleteMarkEnum
    {
        /// <summary>
        /// The item is deleted.
        /// </summary>
        public const int IsMarkDeleted = 1;
    }
}
