/*
 * Parses the store products from the downloaded config once and answers lookups by product id.
 * Instance is null until the configs arrive.
 */
using System.Collections.Generic;
using Astrolords.Datatypes;
using AstroLords.Configs;

/// <summary>
/// The store's products and the deuterium each one gives.
/// </summary>
public class ConfigMobileInApp
{
    private readonly Dictionary<string, int> _deuteriumByProduct = new Dictionary<string, int>();
    private readonly List<string> _productIds = new List<string>();

    public ConfigMobileInApp(CommandData data)
    {
        foreach (CommandData product in data.GetArray("products"))
        {
            _productIds.Add(product.GetString("productId"));
            // A repeated product id appears twice in the id list, while its amount is that of its
            // last entry.
            _deuteriumByProduct[product.GetString("productId")] = product.GetInt("deuterium");
        }
    }

    public static ConfigMobileInApp Instance
    {
        get { return ConfigController.Instance.getConfig<ConfigMobileInApp>(); }
    }

    public string[] GetProductIds()
    {
        return _productIds.ToArray();
    }

    public int GetDeuteriumAmount(string productId)
    {
        int amount;
        // An unknown id leaves amount at 0.
        _deuteriumByProduct.TryGetValue(productId, out amount);
        return amount;
    }
}
