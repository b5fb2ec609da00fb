/*
 * Steam version of the friends list, where ids and presence are read from Steamworks on each call.
 * GetFriendById builds a new SteamFriendModel with a decoded avatar every time, so friend models
 * are not shared. Whether a friend uses the app is a PlayerPrefs mark set when their award is
 * claimed. Invites go only to online friends, through SteamController, with an alert for each
 * outcome.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.AstroLords.Config;
using Assets.Scripts.AstroLords.Steam;
using System.Linq;
using Steamworks;
using UnityEngine;

public class SteamFriendsView : SocialFriendsView
{
    protected override void InitSocial()
    {
        UpdateView();
    }

    protected override void DestroySocial()
    {

    }

    protected override List<string> GetShownFriendIds()
    {
        List<string> list = new List<string>();

        for (int i = 0; i < GetFriendsCount(); i++)
        {
            CSteamID friendId = SteamFriends.GetFriendByIndex(i, EFriendFlags.k_EFriendFlagAll);
            list.Add(friendId.m_SteamID.ToString());
        }

        // Order: friends with a completed award quest first, then online before offline, then
        // ascending numeric SteamID. For example, an offline friend with a reward sorts ahead of
        // an online friend without one.
        list.Sort((friendId1Str, friendId2Str) =>
        {
            var friendId1Quest = SocialFriendModel.GetRewardQuest(AuthType.STEAM, friendId1Str);
            var friendId2Quest = SocialFriendModel.GetRewardQuest(AuthType.STEAM, friendId2Str);

            var friendId1HasReward = friendId1Quest != null;
            var friendId2HasReward = friendId2Quest != null;

            if (friendId1HasReward != friendId2HasReward)
            {
                if (friendId1HasReward)
                {
                    return -1;
                }
                return 1;
            }

            CSteamID friendId1 = new CSteamID(UInt64.Parse(friendId1Str));
            CSteamID friendId2 = new CSteamID(UInt64.Parse(friendId2Str));

            var friendId1Online = IsOnline(friendId1);
            var friendId2Online = IsOnline(friendId2);

            if (friendId1Online == friendId2Online)
            {
                return friendId1.m_SteamID.CompareTo(friendId2.m_SteamID);
            }
            if (friendId1Online)
            {
                return -1;
            }
            return 1;
        });

        return list;
    }

    /// <summary>
    /// Online, Busy, LookingToTrade and LookingToPlay count as online; any other persona state,
    /// such as Away or Offline, does not.
    /// </summary>
    private bool IsOnline(CSteamID id)
    {
        var state = SteamFriends.GetFriendPersonaState(id);
        return state == EPersonaState.k_EPersonaStateOnline ||
               state == EPersonaState.k_EPersonaStateBusy ||
               state == EPersonaState.k_EPersonaStateLookingToTrade ||
               state == EPersonaState.k_EPersonaStateLookingToPlay;
    }

    protected override int GetFriendsCount()
    {
        return SteamFriends.GetFriendCount(EFriendFlags.k_EFriendFlagAll);
    }

    protected override AuthType GetCurrSocialAuthType()
    {
        return AuthType.STEAM;
    }

    protected override SocialFriendModel GetFriendById(string friendId)
    {
        CSteamID id = new CSteamID(UInt64.Parse(friendId));
        string name = SteamFriends.GetFriendPersonaName(id);
        var isOnline = IsOnline(id);

        //Read player avatar
        var avatarId = SteamFriends.GetMediumFriendAvatar(id);
        var isAppUser = GetIsAppUser(friendId);
        SocialFriendModel model = new SteamFriendModel(friendId, name, isAppUser, isOnline, GetSteamPlayerAvatar(avatarId), -1, AuthType.STEAM);
        return model;
    }

    /// <summary>
    /// Bytes are read four per pixel, row by row from index 0, and each value is scaled to 0..1.
    /// Row y is written to row height-1-y because SetPixels fills from the bottom row up. In a
    /// 64x64 image, pixel x 3, y 0 reads bytes 12 to 15 and lands in colors[63*64+3] = 4035.
    /// </summary>
    private Texture2D GetSteamPlayerAvatar(int avatarId)
    {
        uint imageWidth, imageHeight;
        SteamUtils.GetImageSize(avatarId, out imageWidth, out imageHeight);
        byte[] imageData = new byte[imageWidth * 4 * imageHeight * 2];
        bool gotAvatar = SteamUtils.GetImageRGBA(avatarId, imageData, imageData.Length);

        Texture2D avatar = new Texture2D((int)imageWidth, (int)imageHeight, TextureFormat.RGBA32, false);
        Color[] colors = new Color[imageWidth*imageHeight];
        
        for (int x = 0; x < imageWidth; x++)
        {
            for (int y = 0; y < imageHeight; y++)
            {
                int index = y*(int) imageWidth + x;
                float r = imageData[index*4] / 255f;
                float green = imageData[index*4 + 1]/ 255f;
                float blue = imageData[index*4 + 2]/ 255f;
                float alpha = imageData[index*4 + 3]/ 255f;
                colors[(imageHeight - y - 1)*imageWidth + x] = new Color(r, green,blue,alpha);
            }
        }

        avatar.SetPixels(colors);
        avatar.Apply();

        return avatar;
    }

    /// <summary>
    /// Offline friends get an alert and no invite. On success, the shown row's model is marked as
    /// sent, not a fresh model from GetFriendById, so the row's own state changes.
    /// </summary>
    protected override void OnInvitePressed(string friendId)
    {
        if (IsOnline(new CSteamID(UInt64.Parse(friendId))))
        {
            SteamController.InvitePlayer(friendId, success =>
            {
                if (success)
                {
                    GetShownFriend(friendId).OnRequestSent();
                    PopUpController.Instance.showAlertWithMessageKey("STEAM_FRIEND_INVITED");
                }
                else
                {
                    PopUpController.Instance.showAlertWithMessageKey("STEAM_FRIEND_NOT_INVITED");
                }
            });
        }
        else
        {
            PopUpController.Instance.showAlertWithMessageKey("STEAM_FRIEND_INVITE_ONLY_ONLINE");
        }
    }

    /// <summary>
    /// After the claim is sent, the friend is marked as an app user, so SteamFriendModel.IsAppUser
    /// reads true from then on.
    /// </summary>
    protected override void Claim(string friendId)
    {
        base.Claim(friendId);
        SetIsAppUser(friendId);
    }
    
    /// <summary>
    /// The key is the prefix plus the id string's hash code, giving one mark per friend. An unset
    /// key reads 0, so GetIsAppUser is false until SetIsAppUser runs.
    /// </summary>
    private static string GetPrefKeyForAppUser(string friendId)
    {
        return "SteamFriend_" + friendId.GetHashCode();
    }

    public static bool GetIsAppUser(string friendId)
    {
        return PlayerPrefs.GetInt(GetPrefKeyForAppUser(friendId)) == 1;
    }

    private void SetIsAppUser(string friendId)
    {
        PlayerPrefs.SetInt(GetPrefKeyForAppUser(friendId), 1);
    }
}
