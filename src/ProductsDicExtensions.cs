/*
 * Looks up a Products entry safely: a null key, an empty key or an absent key all return null
 * instead of throwing.
 */
using System.Collections.Generic;

public static class ProductsDicExtensions
{
    public static Products GetProductDto(this Dictionary<string, Products> dic, string key) 
    {
        Products product = null;
        if (!string.IsNullOrEmpty(key))
        {
            if (dic.ContainsKey(key))
            {
                product = dic[key];
            }
        }
        return product;
    }

}
