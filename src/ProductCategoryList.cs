/// <summary>
/// Category IDs of the 归灶泥 products, the same codes as ProduceSortList.defaultGuiZaoNi*.
/// </summary>
public enum ProductCategoryList
{
    guiZaoNiShangPin = 22260,
    guiZaoNiSuCai = 22270,
    guiZaoNiCaiZhi = 22800
}
