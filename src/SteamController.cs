using System;
using Steamworks;

/// <summary>
/// Steam invites and achievements.
/// </summary>
public static class SteamController
{
	/// <summary>
	/// Invites the friend to the game; onResult gets whether Steam sent the invite.
	/// </summary>
	public static void InvitePlayer(string friendId, Action<bool> onResult)
	{
		ulong id;
		bool sent = ulong.TryParse(friendId, out id) && SteamFriends.InviteUserToGame(new CSteamID(id), "");
		if (onResult != null) onResult(sent);
	}

	public static void SendGeneralLevelUp(int level)
	{
		if (level == 5 || level == 10) SetAchievement("GENERAL_LEVEL_" + level);
	}

	public static void SendUpgradeMainBuidingToLevel(int level)
	{
		SetAchievement("MAIN_BUILDING_LEVEL_" + level);
	}

	public static void SendUserReachedMiddleTutorial()
	{
		SetAchievement("TUTORIAL_MIDDLE");
	}

	public static void SendActionUserCompleteTutorial()
	{
		SetAchievement("TUTORIAL_COMPLETE");
	}

	private static void SetAchievement(string name)
	{
		SteamUserStats.SetAchievement(name);
		SteamUserStats.StoreStats();
	}
}
