/// <summary>
/// 设备登出
/// </summary>
public class DeviceLogoffResponseData : defaultData  
{
	/// <summary>
	/// Logoff returns only the fields in defaultData.
	/// </summary>
	public DeviceLogoffResponseData()
	{
		
	}
}
