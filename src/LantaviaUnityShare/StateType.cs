namespace LantaviaUnityShare
{
    /// <summary>
    /// Values of the DeleteStatus and State fields of the saved house data.
    /// </summary>
    public enum StateType
    {
        /// <summary>
        /// The item is deleted and is skipped everywhere (DeleteStatus == 1).
        /// </summary>
        Delete = 1
    }
}
