/*
 * Builds the deuterium shop with a row prefab and a table, then reads every row's label texts
 * followed by the icon names as one string. It checks the rows from the configs and after store
 * products arrive, a purchase the store refuses, and the store page the rating call opens for each
 * OS version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Player;
using UnityEngine;
using Xunit;

public class ShopTests : PlayerTest
{
    private UITable _table;

    private IAPView Shop()
    {
        _table = Add<UITable>();
        IAPItemView row = Prefab<IAPItemView>("_description", Add<UILabel>(), "_price", Add<UILabel>(), "_deuterium", Add<UILabel>(), "_icon", Add<UISprite>());
        return Add<IAPView>("_itemsTable", _table, "_itemsPanel", Add<UIDraggablePanel>(), "_itemPrefab", row);
    }

    private string Rows()
    {
        // All labels across all rows come first, then all icons, so the three icon names trail the
        // rows' texts.
        return string.Join(" ", _table.GetComponentsInChildren<UILabel>(true).Select(label => label.text)) + " " +
            string.Join(" ", _table.GetComponentsInChildren<UISprite>(true).Select(icon => icon.spriteName));
    }

    [Fact]
    public void TheShopShowsTheStoresProductsAfterTheConfigsSortedByPriceValue()
    {
        StartServer();
        Shop();
        IAPController.InitIfNeeded();
        Frames(2);
        // Before store prices arrive, the rows use the config titles and prices 0, 100 and 200.
        Assert.Equal("Title0 0 100 Title1 100 550 Title2 200 1200 DeuteriumIco1 DeuteriumIco2 DeuteriumIco3", Rows());

        ((IIAPModelControllable)IAPModel.Instance).UpdateProducts(new List<IAPProduct>
        {
            new IAPProduct("deuterium_large", "L", "1000", "", "UAH", "1000"),
            new IAPProduct("deuterium_small", "S", "30", "", "UAH", "30"),
            new IAPProduct("deuterium_medium", "M", "200", "", "UAH", "200"),
        });
        // Prices are strings but sort as numbers: 30, 200, 1000 gives S, M, L, where text order
        // would give 1000, 200, 30. Each row keeps its deuterium amount and icon.
        Frames();
        Assert.Equal("S 30 100 M 200 550 L 1000 1200 DeuteriumIco1 DeuteriumIco2 DeuteriumIco3", Rows());
    }

    [Fact]
    public void AShopPurchaseIsRefusedByTheStoreAndTheShopCloses()
    {
        LogIn(AuthType.IDC, "pilot");
        IAPController.InitIfNeeded();
        Frames();
        IAPView shop = Shop();
        Popups(shop.gameObject);
        PopUpController.Instance.showPopup<IAPView>();
        // Passing false finds only active rows; the first is deuterium_small.
        _table.GetComponentsInChildren<IAPItemView>(false)[0].gameObject.SendMessage("OnManageClicked");
        Frames();

        Assert.Contains("purchasing product deuterium_small result: False", Output);
        // The refused purchase leaves deuterium at this login's 150.
        Assert.Equal(150, PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium));
        shop.Close();
        Assert.False(shop.gameObject.activeSelf);
    }

    [Fact]
    public void RatingTheGameOpensTheStorePageOfTheKeptId()
    {
        // iOS 10.3 gets the itms-apps link, and 6.1 gets the older store page; both carry the
        // given id.
        Environment.SetEnvironmentVariable("UNITY_OPERATING_SYSTEM", "iPhone OS 10.3");
        RateGameController.Instance.GoToAppStore(123456789);
        Assert.Contains("Application.OpenURL: itms-apps://itunes.apple.com/app/id123456789", Output);

        Environment.SetEnvironmentVariable("UNITY_OPERATING_SYSTEM", "iPhone OS 6.1");
        RateGameController.Instance.GoToAppStore(42);
        Assert.Contains("viewContentsUserReviews?type=Purple+Software&id=42", Output);
    }
}
