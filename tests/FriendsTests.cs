/*
 * Drives the friends screens through the engine. FriendsTest builds a view whose row prefab, grid,
 * draggable panel and empty-list tip are set into its serialized fields, and then reads the rows
 * back from the grid's children. The Facebook tests feed friend lists through the FB_GRAPH_FILE
 * setting and check sorting, invites and a cancelled login. The Steam tests feed
 * STEAM_FRIENDS_FILE and check paging, avatar orientation, online-only invites and reward claims.
 * Each test logs in, builds the screen and runs a frame so the view can load before anything is
 * asserted.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Quests;
using UnityEngine;
using Xunit;

public abstract class FriendsTest : PlayerTest
{
    protected UIGrid Grid;
    protected UIDraggablePanel Panel;
    protected GameObject Tip;

    /// <summary>
    /// Sets the inspector fields before the screen wakes. The invite and claim listeners' own
    /// GameObjects also serve as the row's buttons, so hiding a button also hides the object that
    /// receives its clicks. Grid, Panel and Tip are kept for the assertions.
    /// </summary>
    protected T FriendsScreen<T>(int pageSize = 10) where T : SocialFriendsView
    {
        UIEventListener invite = Add<UIEventListener>();
        UIEventListener claim = Add<UIEventListener>();
        DiplomacyFriendItem row = Prefab<DiplomacyFriendItem>("_name", Add<UILabel>(), "_avatar", Add<UITexture>(), "_inviteButton", invite.gameObject, "_inviteListener", invite,
            "_claimButton", claim.gameObject, "_claimListener", claim, "_inviteSentMark", new GameObject(), "_appUserMark", new GameObject());
        Grid = Add<UIGrid>();
        Panel = Add<UIDraggablePanel>();
        Tip = new GameObject("tip");
        return Add<T>("_pageSize", pageSize, "_itemsGrid", Grid, "_itemsPanel", Panel, "_noFriendsTip", Tip, "_itemPrefab", row);
    }

    protected string[] Names()
    {
        // Passing true counts labels on inactive rows too. The order is the grid's child order,
        // which is the row order the assertions compare.
        return Grid.GetComponentsInChildren<UILabel>(true).Select(label => label.text).ToArray();
    }

    protected Component Row(int index, string part)
    {
        // Reads a private field of the row at that child index by reflection. An unknown name
        // throws MissingFieldException.
        return (Component)Get(Grid.transform.GetChild(index).GetComponent<DiplomacyFriendItem>(), part);
    }

    protected GameObject Mark(int index, string part)
    {
        return (GameObject)Get(Grid.transform.GetChild(index).GetComponent<DiplomacyFriendItem>(), part);
    }

    protected void Click(int index, string button)
    {
        // Sends the same OnClick message a UI click would, to the object that holds the named
        // listener.
        Row(index, button).gameObject.SendMessage("OnClick");
    }
}

public class FacebookTests : FriendsTest
{
    [Fact]
    public void AFacebookLoginPostsTheScoreAndShowsBothFriendListsSortedInRowsToInvite()
    {
        // Installed friends from me/friends come before the invitable ones, so the expected rows
        // are Dan, then Bea and Cal.
        Setting("FB_GRAPH_FILE", "{'me/invitable_friends':{'data':[{'id':'b','name':'Bea','picture':{'data':{'url':'b'}}},{'id':'c','name':'Cal','picture':{'data':{'url':'c'}}}]}," +
            "'me/friends':{'data':[{'id':'d','name':'Dan','installed':true,'picture':{'data':{'url':'d'}}}]}}");
        FB.Logout();
        bool? loggedIn = null;
        Add<FacebookController>().Login(success => loggedIn = success);
        LogIn(AuthType.FACEBOOK, "pilot_fb");
        FriendsScreen<FacebookFriendsView>();
        Frames();

        Assert.True(loggedIn);
        Assert.Equal(FB.AccessToken, (string)Saved("player")["facebookToken"]);
        Assert.Contains("Facebook score posted: 12", Output);
        Assert.Equal(new[] { "Dan", "Bea", "Cal" }, Names());
        Assert.False(Tip.activeSelf);

        // Row 1 is Bea, so the saved invite carries her id b.
        Click(1, "_inviteListener");
        Frames();
        Assert.Equal("{\"externalId\":\"b\",\"authType\":\"FACEBOOK\"}", Saved("invites")[0].ToJsonString());
        Assert.True(Mark(1, "_inviteSentMark").activeSelf && !Mark(1, "_inviteButton").activeSelf);
    }

    [Fact]
    public void ACancelledLoginFailsAndTheScreenShowsTheNoFriendsTip()
    {
        Setting("FB_GRAPH_FILE", "{'cancelLogin':true}");
        FB.Logout();
        bool? loggedIn = null;
        Add<FacebookController>().Login(success => loggedIn = success);
        LogIn(AuthType.FACEBOOK, "pilot_fb");
        // The screen's login is cancelled too; a dialog opened again would log in.
        Action loginNextTime = () => Setting("FB_GRAPH_FILE", "{}");
        // The event is static and is not among the statics GameTest clears. The handler is
        // therefore removed right after the frame, so it does not carry into later tests.
        FacebookController.LoginCancelledEvent += loginNextTime;
        FriendsScreen<FacebookFriendsView>();
        Frames();
        FacebookController.LoginCancelledEvent -= loginNextTime;

        Assert.False(loggedIn);
        // Two login calls are expected: the controller's own and the screen's.
        Assert.Equal(2, Regex.Matches(Output, "CallFBLogin").Count);
        Assert.True(Tip.activeSelf);
        Assert.Empty(Names());
    }
}

public class SteamFriendsTests : FriendsTest
{
    private UILabel _alert;
    private SteamFriendsView _view;

    private void Open(int pageSize)
    {
        // The expected order is Rex, Ann, Cid, Bob. Ann (id 1) comes before Cid (id 3), and Bob,
        // who has no state, comes last.
        Setting("STEAM_FRIENDS_FILE", "{'friends':[{'id':'3','name':'Cid','state':'Online'},{'id':'2','name':'Bob'},{'id':'1','name':'Ann','state':'Busy'},{'id':'76561197960265730','name':'Rex'}]}");
        LogIn(AuthType.STEAM, "pilot_steam");
        _alert = Popups();
        _view = FriendsScreen<SteamFriendsView>(pageSize);
        Frames();
    }

    [Fact]
    public void SteamFriendsComeByRewardOnlineAndIdWithFlippedAvatarsAndOnlyOnlineOnesAreInvited()
    {
        Open(3);
        Assert.Equal(new[] { "Rex", "Ann", "Cid" }, Names());
        // Scrolling to the end loads the next page of three, which holds only Bob.
        Panel.scrollFraction = 1f;
        Frames();
        Assert.Equal(new[] { "Rex", "Ann", "Cid", "Bob" }, Names());
        // Worked example: texture row 0 is Steam row 63, so its red is 63/255. Texture row 63 is
        // Steam row 0, so its red is 0.
        Texture2D avatar = (Texture2D)((UITexture)Row(0, "_avatar")).mainTexture;
        // Steam gives the top row first (its number in red); a texture starts from the bottom.
        Assert.Equal(new[] { 63 / 255f, 0f }, new[] { avatar.GetPixel(0, 0).r, avatar.GetPixel(0, 63).r });

        // Row 3 is Bob, who has no state, so the invite is refused and his button stays. Row 1 is
        // Ann, and her Busy state still counts for inviting.
        Click(3, "_inviteListener");
        Assert.Equal("STEAM_FRIEND_INVITE_ONLY_ONLINE", _alert.text);
        Assert.DoesNotContain("Steam invite sent", Output);
        Assert.True(Mark(3, "_inviteButton").activeSelf && !Mark(3, "_inviteSentMark").activeSelf);
        Click(1, "_inviteListener");
        Assert.Equal("STEAM_FRIEND_INVITED", _alert.text);
        Assert.Contains("Steam invite sent to Ann", Output);
        Assert.True(Mark(1, "_inviteSentMark").activeSelf && !Mark(1, "_inviteButton").activeSelf);
    }

    [Fact]
    public void ClaimingAnInviteRewardRemovesTheQuestAndTheFriendMovesOnAsAnAppUser()
    {
        Open(10);
        // Changing the saved status makes the claim find no quest, so both active quests remain.
        Edit("Completed", "Done");
        Click(0, "_claimListener");
        Frames();
        Assert.Equal("QUEST_NOT_FOUND", _alert.text);
        Assert.Equal(2, QuestsModel.Instance.ActiveQuests.Count);

        Edit("Done", "Completed");
        Click(0, "_claimListener");
        Frames();
        // After a real claim, the saved quest list holds one quest, id 12.
        Assert.Equal("12", string.Join(" ", Saved("quests").AsArray().Select(quest => quest["id"])));
        // Turning the view off and on makes it rebuild its rows. Rex, now an app user, moves to
        // the end, and his claim button is replaced by the app-user mark.
        _view.gameObject.SetActive(false);
        _view.gameObject.SetActive(true);
        Frames();
        Assert.Equal(new[] { "Ann", "Cid", "Bob", "Rex" }, Names());
        Assert.True(Mark(3, "_appUserMark").activeSelf && !Mark(3, "_claimButton").activeSelf);
    }
}
