/// <summary>
/// DeleteStatus values of products and skirting lines: 正常 (normal) or 销毁 (removed).
/// </summary>
public enum ProduceDeleteStatusEmun
{
    正常 = 0,
    销毁 = 1
}
