/// <summary>
/// 阅读消息提醒请求数据
/// </summary>
public class ReadReminderRequestData
{
    public int CustomerID { get; set; }

    /// <summary>
    /// RemindersData.ID of the message read.
    /// </summary>
    public int ReminderID { get; set; }
}
