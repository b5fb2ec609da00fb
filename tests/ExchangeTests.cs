/*
 * Checks the tritium-to-deuterium exchange popup. Open logs in, wires labels, buttons, an input
 * and a slider into the converter's fields, and shows it. Shown joins the five labels in order:
 * tritium stock, deuterium stock, tritium to sell, deuterium to buy and rate. Server replies come
 * in after Frames, and Edit changes the server's data to make it disagree with the client.
 */
using System.Linq;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.GUI.Popups.DeuteriumExchangeGUIScripts;
using AstroLords.Player;
using UnityEngine;
using Xunit;

public class ExchangeTests : PlayerTest
{
    private readonly UILabel[] _labels = new UILabel[5];
    private UIEventListener _ok;
    private UIEventListener _plus;
    private UIEventListener _minus;
    private UIInput _input;
    private UISlider _slider;
    private UILabel _alert;
    private TritiumToDeuteriumConverter _converter;

    private void Open()
    {
        LogIn(AuthType.IDC, "pilot");
        Frames();
        for (int i = 0; i < _labels.Length; i++)
        {
            _labels[i] = Add<UILabel>();
        }
        _ok = Add<UIEventListener>();
        _plus = Add<UIEventListener>();
        _minus = Add<UIEventListener>();
        _input = Add<UIInput>();
        _slider = Add<UISlider>("functionName", "OnTritiumConverterSliderChanged");
        _converter = Add<TritiumToDeuteriumConverter>("_closeButton", Add<UIEventListener>(), "_okButton", _ok, "_tritiumStockLabel", _labels[0], "_deuteriumStockLabel", _labels[1],
            "_tritiumToSellLabel", _labels[2], "_deuteriumToBuyLabel", _labels[3], "_tritiumToDeuteriumRateLabel", _labels[4], "_inputText", _input, "_slider", _slider,
            "_plusMinus", Add<PlusMinusBehaviourWithAcceleration>("_plus", _plus, "_minus", _minus));
        // Starts inactive; Show opens it, and OK closes it again.
        _converter.gameObject.SetActive(false);
        // The slider calls its functionName on this receiver, so slider moves reach the converter.
        _slider.eventReceiver = _converter.gameObject;
        // Popups returns the alert label that a server refusal writes to.
        _alert = Popups(_converter.gameObject);
        TritiumToDeuteriumConverter.Show();
        Frames();
    }

    private string Shown()
    {
        return string.Join(" ", _labels.Select(label => label.text));
    }

    [Fact]
    public void TheExchangeSendsTheChosenTritiumAndTheReplyUpdatesBothStocks()
    {
        Open();
        // Starts with 40 tritium and 150 deuterium at 2 : 1; 41 slider steps cover 0 to 40.
        Assert.Equal("40 150 0 0 2 : 1", Shown());
        Assert.Equal(41, _slider.numberOfSteps);
        // 0.51 of 40 is 20.4; the labels expect 20 tritium sold for 10 deuterium, giving stocks of
        // 20 and 160.
        _slider.sliderValue = 0.51f;
        Assert.Equal("20 160 20 10 2 : 1", Shown());
        _ok.gameObject.SendMessage("OnClick");
        Assert.False(_converter.gameObject.activeSelf);
        Frames();

        Assert.Equal(20, PlayerModel.CurrPlayer.EntitiesCount(EntityType.Tritium));
        Assert.Equal(160, PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium));
        // The stored player data must show the new stock too.
        Assert.Equal(20, (int)Saved("player")["entities"]["Tritium"]);
    }

    [Fact]
    public void PlusAndMinusStepAndAccelerateAndATypedAmountIsClamped()
    {
        Open();
        _plus.gameObject.SendMessage("OnClick");
        Assert.Equal("39 150 1 0 2 : 1", Shown());
        _plus.gameObject.SendMessage("OnPress", true);
        Frames(4, 0.25f);
        _plus.gameObject.SendMessage("OnPress", false);
        _plus.gameObject.SendMessage("OnClick");
        _minus.gameObject.SendMessage("OnClick");
        // One click each on plus and minus cancel out, so the hold must have added 5 of the 6; the
        // slider shows 6 of 40.
        Assert.Equal("34 153 6 3 2 : 1", Shown());
        Assert.Equal(6 / 40f, _slider.sliderValue);

        foreach (string typed in new[] { "99", "x", "-5" })
        {
            _input.text = typed;
            _converter.OnInputKeyPressed();
            // 99 is clamped to the 40 in stock and -5 to 0; the unparsable x is expected to show
            // 40 as well.
            Assert.Equal(typed == "-5" ? "0" : "40", _labels[2].text);
        }
    }

    [Fact]
    public void AnExchangeRefusedByTheServerChangesNeitherStock()
    {
        Open();
        // The server now holds 10 tritium, while the client still shows 40, so selling 30 is
        // refused.
        Edit("\"Tritium\": 40", "\"Tritium\": 10");
        _input.text = "30";
        _ok.gameObject.SendMessage("OnClick");
        Frames();

        Assert.Equal("NOT_ENOUGH_TRITIUM", _alert.text);
        Assert.Equal(40, PlayerModel.CurrPlayer.EntitiesCount(EntityType.Tritium));
        Assert.Equal(150, PlayerModel.CurrPlayer.EntitiesCount(EntityType.Deuterium));
    }
}
