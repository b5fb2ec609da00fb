/*
 * Stands in for the store on platforms without purchases: a purchase fails at once with a message,
 * and a product request answers immediately with made-up entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IAPControllerStub : IAPController {

	protected override void PurchaseConsumable (string productId,  Action<bool, string> onResponse)
	{
		Debug.Log(string.Format("PurchaseConsumable called, but not implemented for this platform, productId={0}", productId));
		if(onResponse != null) {
			onResponse(false, "Not implemented for this platform");
		}
	}

	protected override void RequestProductData(string[] productIds, Action<List<IAPProduct>> onProductsReceived) {
		Debug.Log("RequestProductData called, but not implemented for this platform");

		List<IAPProduct> products = new List<IAPProduct>();
		for(int i = 0;i<productIds.Length;i++) {
			// For ids a and b the entries get titles Title0 and Title1 and the strings 0 and 100
			// in both numeric slots, with currency UAH.
			products.Add(new IAPProduct(productIds[i], "Title"+i, (i*100).ToString(), "description", "UAH", (i*100).ToString()));
		}

		if(onProductsReceived != null) {
			onProductsReceived(products);
		}
	}
}
