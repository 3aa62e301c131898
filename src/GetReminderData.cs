/*
 * Data shapes for the unread-reminder exchange: a request carrying customer, popup-filter, paging
 * and device fields, and a response whose Result holds a record count, reminder entries and
 * archived IDs. These types only hold values in public properties; none of them validates or
 * computes anything.
 */
using System.Collections.Generic;

/// <summary>
///未读提醒请求数据
/// </summary>
public class GetReminderRequestData
{
    public GetReminderRequestData()
    {

    }
    public int CustomerID { get; set; }
    public bool IsOnlyPopup { get; set; }
    public bool IsAllArchivedIDsRequired { get; set; }
    public int PageSize { get; set; }
    public int PageIndex { get; set; }
    public int DeviceType { get; set; }
}

/// <summary>
/// 未读提醒返回数据
/// </summary>
public class GetReminderReponseResultData : defaultData  
{
    public GetReminderReponseResultData()
    {

    }

    /// <summary>
    /// Result stays null until assigned, since the empty constructor sets nothing; the same holds
    /// for Reminders and ArchivedIDs.
    /// </summary>
    public GetReminderReponseData Result { get; set; }
}

/// <summary>
/// 未读提醒返回数据
/// </summary>
public class GetReminderReponseData
{
    public GetReminderReponseData()
    {

    }
    public int RecordCount { get; set; }
    public List<RemindersData> Reminders { get; set; }

    public List<int> ArchivedIDs { get; set; }
}

/// <summary>
/// 未读提醒返回数据
/// </summary>
public class RemindersData
{
    public RemindersData()
    {

    }
    public int ID { get; set; }
    public string Title { get; set; }
    public string OnLineDate { get; set; }
    public bool IsPopup { get; set; }
    /// <summary>
    /// The popup start and end dates are plain strings, so any parsing or comparison of them
    /// happens outside these types.
    /// </summary>
    public string PopupStartDate { get; set; }
    public string PopupEndDate { get; set; }
    public string Url { get; set; }
    public bool HasRead { get; set; }
}
