/*
 * Base for points and walls; Json.NET serializes GUID and IsDeleted but skips InfoStr.
 */
using Newtonsoft.Json;

public abstract class AthenaBasicData<T> where T : new()
{
    protected AthenaBasicData() { }

    public string GUID { get; set; }

    public bool IsDeleted { get; set; }

    [JsonIgnore]
    public string InfoStr { get; set; }
}
