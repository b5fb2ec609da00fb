using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A store product. The price is read as a number from the store's text, so products sort by value.
/// </summary>
public class IAPProduct
{
	public readonly string productId;
	public readonly string title;
	public readonly decimal price;
	public readonly string description;
	public readonly string currencyCode;
	public readonly string formattedPrice;

	public IAPProduct(string productId, string title, string price, string description, string currencyCode, string formattedPrice)
	{
		this.productId = productId;
		this.title = title;
		decimal.TryParse(price, NumberStyles.Number, CultureInfo.InvariantCulture, out this.price);
		this.description = description;
		this.currencyCode = currencyCode;
		this.formattedPrice = formattedPrice;
	}

	public override string ToString()
	{
		return string.Format("IAPProduct {0}: {1}, {2} {3} ({4}), {5}", productId, title, price, currencyCode, formattedPrice, description);
	}
}

public interface IIAPModelControllable
{
	void UpdateProducts(List<IAPProduct> products);
}
