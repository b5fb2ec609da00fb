/*
 * Tests for UI widget components. Each test creates components with Add, passing alternating field
 * names and values, then drives mouse, key and message input, steps frames with Frames and asserts
 * the resulting object state. Several tests set global state that later code reads: PlayerPrefs
 * quality, Random.seed, UICamera.inputHasFocus and AppGlobalVariables.authType. The Atlas helper
 * at the bottom builds atlases from name, width and height triples for the sprite tests.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.AstroLords.Config;
using UnityEngine;
using Xunit;

public class WidgetTests : GameTest
{
    [Fact]
    public void ATooltipShowsItsTargetsTextAtTheMouseAndHides()
    {
        UILabel label = Add<UILabel>();
        // The camera's pixelToWorld of 0.5 halves mouse pixels, so the mouse at (100, 40) is
        // expected to place the tooltip at (50, 20).
        UITooltiper tooltiper = Add<UITooltiper>("_uiCamera", Add<Camera>("pixelToWorld", 0.5f), "_label", label);
        UITooltipTarget target = Add<UITooltipTarget>("_tooltipText", "Fuel");
        Frames();
        // The tooltip must stay hidden until some target asks for it.
        Assert.False(tooltiper.gameObject.activeSelf);

        EngineHost.MousePosition = new Vector3(100f, 40f, 0f);
        target.SendMessage("OnTooltip", true);
        Frames();
        Assert.Equal("Fuel", label.text);
        Assert.Equal(new Vector3(50f, 20f, 0f), tooltiper.transform.position);

        target.SendMessage("OnTooltip", false);
        // No Frames call comes before this assert, so hiding must happen as the message is
        // handled.
        Assert.False(tooltiper.gameObject.activeSelf);
    }

    [Fact]
    public void AButtonActivateShowsOrHidesItsTarget()
    {
        GameObject target = new GameObject("target");
        UIButtonActivate button = Add<UIButtonActivate>("target", target, "state", false);
        // A new GameObject starts active, so this assert shows the click with state false turned
        // the target off.
        button.SendMessage("OnClick");
        Assert.False(target.activeSelf);

        button.state = true;
        button.SendMessage("OnClick");
        Assert.True(target.activeSelf);
    }

    [Fact]
    public void ADisabledButtonTakesItsColourAtOnceIgnoresHoverAndPressAndGetsItBackWhenEnabled()
    {
        Color red = new Color(1f, 0f, 0f);
        UISprite background = Add<UISprite>("color", red);
        GameObject go = new GameObject("button");
        // The object stays inactive while the button is set up. This lets the disabled colour be
        // checked right on activation, with no frame stepped.
        go.SetActive(false);
        Collider collider = go.AddComponent<Collider>();
        // With its collider disabled, the button is expected to start out disabled.
        collider.enabled = false;
        UIButton button = go.AddComponent<UIButton>();
        button.tweenTarget = background.gameObject;
        button.disabledColor = Color.black;
        go.SetActive(true);
        Assert.Equal(Color.black, background.color);

        button.OnHover(true);
        button.OnPress(true);
        Frames(3);
        Assert.Equal(Color.black, background.color);

        // Enabling the button should turn the collider back on and, after a few frames, restore
        // the sprite's original red.
        button.isEnabled = true;
        Frames(3);
        Assert.True(collider.enabled);
        Assert.Equal(red, background.color);
    }

    [Fact]
    public void AKeyPressesAndClicksItsButtonUnlessAnInputHasFocus()
    {
        UIButtonKeyBinding binding = Add<UIButtonKeyBinding>("keyCode", KeyCode.Return);
        UIEventListener listener = binding.gameObject.AddComponent<UIEventListener>();
        string log = "";
        listener.onPress = (go, pressed) => log += pressed + " ";
        listener.onClick = go => log += "click";
        // The focus flag is static. It is cleared before the assert so that a failing assert
        // cannot leave it set for other tests.
        UICamera.inputHasFocus = true;
        // Press and release happen in the same frame here, and neither should reach the listener.
        EngineHost.PressKey(KeyCode.Return);
        EngineHost.ReleaseKey(KeyCode.Return);
        Frames();
        UICamera.inputHasFocus = false;
        Assert.Equal("", log);

        EngineHost.PressKey(KeyCode.Return);
        Frames();
        EngineHost.ReleaseKey(KeyCode.Return);
        Frames();
        // Press logs True on the first frame. Release logs False and then the click.
        Assert.Equal("True False click", log);
    }

    [Fact]
    public void ALabelShrinksOnlyPastItsLimitAndGetsItsScaleBack()
    {
        UILabel label = Add<UILabel>();
        label.transform.localScale = new Vector3(2f, 2f, 1f);
        // "Tritium" has seven characters, which is past the limit of four, so shrinking should
        // turn on.
        label.gameObject.AddComponent<ShrinkOnNotFit>().MaxChars = 4;
        label.text = "Tritium";
        Frames();
        Assert.True(label.shrinkToFit);

        // The scale is reset to one so the test can show that the component restores the (2, 2, 1)
        // scale it held before shrinking.
        label.transform.localScale = Vector3.one;
        label.text = "Fuel";
        Frames();
        Assert.False(label.shrinkToFit);
        Assert.Equal(new Vector3(2f, 2f, 1f), label.transform.localScale);
    }

    [Fact]
    public void RandomSpritesPickAnyNameSizedFromTheAtlasAndLeaveOneObjectActive()
    {
        UIAtlas atlas = Atlas("rock", 8, 4, "ice", 6, 6);
        // A fixed seed makes the thirty random picks repeat from run to run.
        Random.seed = 7;
        List<UISprite> sprites = new List<UISprite>();
        List<GameObject[]> objects = new List<GameObject[]>();
        for (int i = 0; i < 30; i++)
        {
            objects.Add(new[] { new GameObject(), new GameObject(), new GameObject() });
            RandomSprites random = Add<RandomSprites>("_spriteNames", new List<string> { "rock", "ice" }, "_sprites", objects[i].ToList());
            sprites.Add(random.gameObject.AddComponent<UISprite>());
            sprites[i].atlas = atlas;
        }
        Frames();

        // Each sprite's x scale must equal the width of its chosen sprite: 8 for rock, 6 for ice.
        Assert.All(sprites, s => Assert.Equal(atlas.GetSprite(s.spriteName).width, s.transform.localScale.x));
        Assert.All(objects, o => Assert.Single(o, go => go.activeSelf));
        Assert.Equal(2, sprites.Select(s => s.spriteName).Distinct().Count());
        // Over thirty objects, both names and all three active indices are expected to turn up.
        Assert.Equal(3, objects.Select(o => o.ToList().FindIndex(go => go.activeSelf)).Distinct().Count());
    }

    [Fact]
    public void ASpriteIsScaledOnLowQualityOnlyAndAgainWhenItChanges()
    {
        UIAtlas atlas = Atlas("ship", 10, 20, "base", 30, 40);
        // Quality 1 must leave the scale untouched. Quality 0 below doubles the sprite's size:
        // ship at 10 by 20 gives (20, 40, 2).
        PlayerPrefs.SetInt("ResourceQuality", 1);
        UISprite medium = Add<UISprite>("atlas", atlas, "spriteName", "ship");
        medium.gameObject.AddComponent<ScaleOnLowQuality>();
        Frames();
        Assert.Equal(Vector3.one, medium.transform.localScale);

        PlayerPrefs.SetInt("ResourceQuality", 0);
        UISprite low = Add<UISprite>("atlas", atlas, "spriteName", "ship");
        low.gameObject.AddComponent<ScaleOnLowQuality>();
        Frames();
        Assert.Equal(new Vector3(20f, 40f, 2f), low.transform.localScale);

        low.spriteName = "base";
        // After the switch to base, its 30 by 40 size gives (60, 80, 2).
        Frames(2);
        Assert.Equal(new Vector3(60f, 80f, 2f), low.transform.localScale);
    }

    [Fact]
    public void TheLanguageListComesFromTheLanguagesAndASelectionSwitchesIt()
    {
        TextAsset english = new TextAsset("FUEL = Fuel") { name = "English" };
        TextAsset german = new TextAsset("FUEL = Treibstoff") { name = "Deutsch" };
        // The null entry in the list of languages must be skipped, which leaves two items.
        Add<Localization>("_languages", new[] { english, null, german }, "startingLanguage", "English");
        UIPopupList list = Add<LanguageSelection>().GetComponent<UIPopupList>();
        Frames();
        Assert.Equal(new[] { "English", "Deutsch" }, list.items);
        Assert.Equal("English", list.selection);

        list.selection = "Deutsch";
        // The language switch takes effect at once, with no frame stepped.
        Assert.Equal("Treibstoff", Localization.instance.Get("FUEL"));
    }

    [Fact]
    public void OneObjectShowsForEachLoginType()
    {
        // IDC has no object of its own, so it should show the "other" object.
        AuthType[] types = { AuthType.FACEBOOK, AuthType.STEAM, AuthType.IDC };
        for (int i = 0; i < types.Length; i++)
        {
            AppGlobalVariables.authType = types[i];
            GameObject[] shown = { new GameObject(), new GameObject(), new GameObject() };
            Add<ShowOnAuth>("_showOnFBAuth", shown[0], "_showOnSteamAuth", shown[1], "_showOnOtherAuth", shown[2]);
            Assert.Equal(new[] { i == 0, i == 1, i == 2 }, shown.Select(go => go.activeSelf));
        }
    }

    /// <summary>
    /// Arguments come in triples of name, width and height. A count that is not a multiple of three
    /// ends in an index error, and wrongly typed values fail their casts.
    /// </summary>
    internal static UIAtlas Atlas(params object[] sprites)
    {
        UIAtlas atlas = Add<UIAtlas>();
        for (int i = 0; i < sprites.Length; i += 3)
        {
            atlas.spriteList.Add(new UIAtlas.Sprite { name = (string)sprites[i], width = (int)sprites[i + 1], height = (int)sprites[i + 2] });
        }
        return atlas;
    }
}
