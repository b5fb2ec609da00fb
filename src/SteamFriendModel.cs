/*
 * A Steam friend whose app-user flag is read from a PlayerPrefs mark on every access instead of
 * from the constructor argument.
 */
using Assets.Scripts.AstroLords.Config;
using UnityEngine;

public class SteamFriendModel : SocialFriendModel
{
	public SteamFriendModel(string id, string name, bool isAppUser, bool isOnline, Texture2D avatar, int score, AuthType auth) : base(id, name, isAppUser, isOnline, avatar, score, auth)
	{
	}

	public override bool IsAppUser
	{
		get { return SteamFriendsView.GetIsAppUser(Id); }
	}
}
