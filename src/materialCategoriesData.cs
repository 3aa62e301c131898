/// <summary>
/// Plain record for a material category: ID, name, image URL, company.
/// </summary>
public class MaterialCategoriesData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string ImageUrl { get; set; }
    public int CompanyID { get; set; }
}
