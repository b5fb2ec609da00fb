/*
 * Lazily created, observable holder of the store's product list; updates come only through the
 * explicit controllable interface, which sorts the list and then notifies observers.
 */
using System.Collections.Generic;
using AstroLords.Configs;
using AstroLords.Observers;
using System.Linq;

public class IAPModel : Observable, IIAPModelControllable {
	private static IAPModel _instance;

	private IAPModel() {
		ProductList = new List<IAPProduct>();
	}
	
	void IIAPModelControllable.UpdateProducts(List<IAPProduct> products) {
		// A null list is ignored and the previous list stays.
		if(products == null) {
			return;
		}

		var mobileIapConfig = ConfigController.Instance.getConfig<ConfigMobileInApp>();
		// Sorted by price ascending; OrderBy is stable, so equal prices keep their incoming order.
		List<IAPProduct> sortedProducts = products.OrderBy(x => x.price).ToList();

		ProductList = sortedProducts;
		NotifyObservers();
	}

	public static IAPModel Instance {
		get {
			if(_instance == null) {
				_instance = new IAPModel();
			}
			return _instance;
		}
	}

	public List<IAPProduct> ProductList {
		get; private set;
	}

	public IAPProduct GetProductByProductId(string productIdentifier) {
		// First throws InvalidOperationException when no product has the id.
		return ProductList.Where(x => x.productId == productIdentifier).First();
	}
}
