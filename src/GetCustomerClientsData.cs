/*
 * Shapes the paged client-list reply: defaultData status fields wrapping a total record count and
 * a list of ClientsResponseData items.
 */
using System.Collections.Generic;

/// <summary>
/// 获取客户业主列表响应结果
/// </summary>
public class GetCustomerClientsResponseData
{

    public int RecordCount { get; set; }

    public List<ClientsResponseData> Items { get; set; }
}

/// <summary>
/// 获取客户的报价/业主数据重构类
/// </summary>
public class GetCustomerClientsData : defaultData
{
    public GetCustomerClientsResponseData Result { get; set; }
}
