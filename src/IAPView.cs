/*
 * Lists the model's products as rows while enabled. Enabling subscribes to IAPModel and rebuilds
 * at once; later model notifications only set a flag that Update turns into one rebuild. Each
 * rebuild hides the row template, shows the TapJoy section only on mobile, removes the old rows
 * and clones one row per product in the model's order.
 */
using System.Collections.Generic;
using UnityEngine;
using AstroLords.Observers;
using Assets.Scripts.AstroLords.Config;

public class IAPView : MonoBehaviour, IObserver {

	[SerializeField]
	private UITable _itemsTable;
	[SerializeField]
	private UIDraggablePanel _itemsPanel;
	[SerializeField]
	private IAPItemView _itemPrefab;
	[SerializeField]
	private GameObject _tapJoyParent;
	
	/// <summary>
	/// Set from the observer callback so several notifications in one frame cost a single rebuild,
	/// done from Update.
	/// </summary>
	private bool _changesExist;

	private void OnEnable() {
		IAPModel.Instance.AddObserver(this);
		UpdateAll();
	}

	private void OnDisable() {
		IAPModel.Instance.RemoveObserver(this);
	}

	#region Common

	public void Close() {
		PopUpController.Instance.closePopup();
	}

	#endregion

	#region Update

	public void UpdateAll() {
		InitItems();
		RemoveItems();
		UpdateItems();
	}


	public void UpdateData(AstroLords.Observers.IObservable data) {
		_changesExist = true;
	}
	
	private void Update() {
		if(_changesExist) {
			if(IAPModel.Instance == null) {
				return;
			}

			_changesExist = false;
			UpdateAll();
		}
	}
	#endregion

	#region Items
	private List<IAPItemView> _items = new List<IAPItemView>();


	private void InitItems() {
		if(_itemPrefab != null) {
			// The template is hidden so only its clones show; clones are switched on after
			// creation.
			_itemPrefab.gameObject.SetActive(false);
		}

		if (_tapJoyParent != null)
		{
			_tapJoyParent.SetActive(AppGlobalVariables.IsMobile);
		}
	}

	private void UpdateItems() {
		if(IAPModel.Instance.ProductList == null) {
			return;
		}

		foreach(var item in _items) {
			DestroyImmediate(item.gameObject);
		}
		_items.Clear();
		
		int index = 0;
		foreach(IAPProduct product in IAPModel.Instance.ProductList) {
			GameObject itemGO = NGUITools.AddChild(_itemsTable.gameObject, _itemPrefab.gameObject, false);
			itemGO.SetActive(true);

			var item = itemGO.GetComponent<IAPItemView>();

			// Index is set before Product so the icon is right when the Product setter refreshes;
			// the explicit UpdateView also covers a Product that matched and skipped the setter.
			item.Index = index;
			item.Product = product;
			item.UpdateView();

			index++;
			_items.Add(item);
		}
	
		// Re-lays out the table and scrolls the panel back after the rows change.
		_itemsTable.Reposition();
		_itemsTable.repositionNow = true;
		_itemsPanel.ResetPosition();
	}

	private void RemoveItems() {
		
		foreach(var item in _items) {
			NGUITools.DestroyImmediate(item.gameObject);
		}
		_items.Clear();
		
		 
		_itemsTable.Reposition();
		_itemsTable.repositionNow = true;
		_itemsPanel.ResetPosition();
	}

	void OnTapJoyClicked()
	{
		TapJoyController.Instance.ShowOffers();
	}

	#endregion
}
