/*
 * Shows one store product as a row: assigning a different Product refreshes the labels and icon,
 * assigning a different Index picks the icon, and the manage button starts a purchase of the
 * product's id.
 */
using UnityEngine;
using Assets.Scripts.AstroLords.Utils;
using AstroLords.Player;

public class IAPItemView : MonoBehaviour {

	[SerializeField]
	private UILabel _description;
	[SerializeField]
	private UILabel _price;
	[SerializeField]
	private UILabel _deuterium;
	[SerializeField]
	private UISprite _icon;

	private IAPProduct _product;
	public IAPProduct Product {
		get {
			return _product;
		}
		set {
			if(_product != value) {
				_product = value;
				UpdateView();
			}
		}
	}

	public void UpdateView() {
		_description.text = _product.title;
		_price.text = _product.formattedPrice;
		// The deuterium count comes from ConfigMobileInApp by product id, not from the product.
		_deuterium.text = ConfigMobileInApp.Instance.GetDeuteriumAmount(_product.productId).ToString();
		SetImage();
	}

	private int _index = -1;
	public int Index {
		get {
			return _index;
		}
		set {
			if(_index != value) {
				_index = value;
				SetImage();
			}
		}
	}

	private void SetImage() {
		// Index is zero-based and sprite names one-based: Index 0 gives DeuteriumIco1, and the
		// unset -1 gives DeuteriumIco0.
		_icon.spriteName = "DeuteriumIco" + (_index+1);
		_icon.MakePixelPerfect();
	}

	public virtual void OnManageClicked() {
		Debug.Log("OnManageClicked");
		IAPController.MakePurchase(_product.productId);
	}
}
