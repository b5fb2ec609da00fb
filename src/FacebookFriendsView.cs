/*
 * Facebook version of the paged friends list. It observes FacebookModel, asks FacebookController
 * for friends on start and refreshes the view when that call returns. Ids, counts and friend
 * models come straight from the shared model. A sent invite marked here therefore stays on that
 * model until the list is rebuilt.
 */
using System.Collections.Generic;
using AstroLords.Observers;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.AstroLords.Steam;
using System.Linq;
using Steamworks;
using UnityEngine;

public class FacebookFriendsView : SocialFriendsView
{
    protected override void InitSocial()
    {
        FacebookModel.Instance.AddObserver(this);

        FacebookController.Instance.GetFriends(success => { UpdateView(); });
    }

    protected override void DestroySocial()
    {
        FacebookModel.Instance.RemoveObserver(this);
    }

    protected override List<string> GetShownFriendIds()
    {
        List<string> list = new List<string>();
        // OrderByDescending is a stable sort. App users move to the front, and within each group
        // the model's existing order by State is kept.
        foreach (SocialFriendModel item in FacebookModel.Instance.FriendsList.OrderByDescending(f => f.IsAppUser).ToList())
        {
            list.Add(item.Id);
        }
        return list;
    }

    protected override int GetFriendsCount()
    {
        return FacebookModel.Instance.Count;
    }

    protected override AuthType GetCurrSocialAuthType()
    {
        return AuthType.FACEBOOK;
    }

    protected override SocialFriendModel GetFriendById(string friendId)
    {
        return FacebookModel.Instance.GetFriend(friendId);
    }

    protected override void OnInvitePressed(string friendId)
    {
        FacebookController.Instance.InviteFriend(friendId, success =>
        {
            if (success)
            {
                GetFriendById(friendId).OnRequestSent();
            }
        });
    }

}
