/*
 * Reads currency exchange rates from the downloaded config. Instance is null until
 * ConfigController has received its reply.
 */
using Astrolords.Datatypes;
using AstroLords.Configs;
using AstroLords.Player;

/// <summary>
/// Exchange rates between entities: fromAmount of one buys toAmount of the other.
/// </summary>
public class ConfigCurrencyExchange
{
    private readonly CommandData _data;

    public ConfigCurrencyExchange(CommandData data)
    {
        _data = data;
    }

    public static ConfigCurrencyExchange Instance
    {
        get { return ConfigController.Instance.getConfig<ConfigCurrencyExchange>(); }
    }

    /// <summary>
    /// 0 : 0 when no rate is configured.
    /// </summary>
    public void GetRate(EntityType from, EntityType to, out int fromAmount, out int toAmount)
    {
        fromAmount = 0;
        toAmount = 0;
        // Every element of rates must be a bag. Matching is by enum name, and when several entries
        // match, the last one is kept.
        foreach (CommandData rate in _data.GetArray("rates"))
        {
            if (rate.GetString("from") == from.ToString() && rate.GetString("to") == to.ToString())
            {
                fromAmount = rate.GetInt("fromAmount");
                toAmount = rate.GetInt("toAmount");
            }
        }
    }

    public float GetFactor(EntityType from, EntityType to)
    {
        int fromAmount;
        int toAmount;
        GetRate(from, to, out fromAmount, out toAmount);
        // A rate of 10 tritium for 3 deuterium gives 0.3. A missing rate gives 0 rather than
        // dividing by zero.
        return fromAmount == 0 ? 0f : (float)toAmount / fromAmount;
    }
}
