/*
 * Describes one friend from any social network and derives a display State from three things:
 * whether a completed invite-award quest exists for them, whether they use the app, and whether an
 * invite was sent. State is recomputed by both constructors, UpdateRewardQuest and OnRequestSent.
 * Only OnRequestSent notifies observers.
 */
using System;
using AstroLords.Observers;
using AstroLords.Quests;
using Assets.Scripts.AstroLords.Config;
using System.Linq;
using UnityEngine;

public class SocialFriendModel : Observable
{
    /// <summary>
    /// Declaration order matters. FacebookModel sorts by these numeric values, so RewardReady (0)
    /// comes first and IsAppUser (3) last.
    /// </summary>
    public enum StatusEnum
    {
        RewardReady,
        AvailableForInvite,
        InviteSent,
        IsAppUser
    }

    public readonly string Id;
    public readonly string Name;
    public readonly bool IsOnline;
    public readonly string Picture;
    public readonly int Score;

    private bool _requestSent;

    public readonly Texture2D Avatar;

    private readonly AuthType _auth;

    public SocialFriendModel(string id, string name, bool isAppUser, bool isOnline, string picture, int score, AuthType auth)
    {
        if (name.Contains("Starbase"))
        {
            Debug.Log("hi");
        }
        Id = id;
        Name = name;
        this.IsAppUser = isAppUser;
        IsOnline = isOnline;
        Picture = picture;
        Score = score;
        _requestSent = false;
        _auth = auth;

        UpdateRewardQuest();
        UpdateState();
    }

    public SocialFriendModel(string id, string name, bool isAppUser, bool isOnline, Texture2D avatar, int score, AuthType auth)
    {
        Id = id;
        Name = name;
        this.IsAppUser = isAppUser;
        IsOnline = isOnline;
        Avatar = avatar;
        Score = score;
        _requestSent = false;
        _auth = auth;

        UpdateRewardQuest();
        UpdateState();
    }

    public virtual bool IsAppUser { get; private set; }

    public QuestModel RewardQuest { get; private set; }

    public StatusEnum State { get; private set; }

    /// <summary>
    /// The first match wins. A friend with a completed award quest is RewardReady even when
    /// IsAppUser is true, and an app user stays IsAppUser even after an invite was sent.
    /// </summary>
    private void UpdateState()
    {
        if (RewardQuest != null)
        {
            State = StatusEnum.RewardReady;
        }
        else if (IsAppUser)
        {
            State = StatusEnum.IsAppUser;
        }
        else if (_requestSent)
        {
            State = StatusEnum.InviteSent;
        }
        else
        {
            State = StatusEnum.AvailableForInvite;
        }
    }

    public void UpdateRewardQuest()
    {
        RewardQuest = GetRewardQuest(_auth, Id);
        UpdateState();
    }

    /// <summary>
    /// Scans active quests for a completed EXTERNAL_INVITE_AWARD whose type cell equals the
    /// network's enum value and whose id cell matches. It returns the first such quest, or null.
    /// </summary>
    public static QuestModel GetRewardQuest(AuthType auth, string id)
    {
        foreach (QuestModel quest in QuestsModel.Instance.ActiveQuests)
        {
            if (quest.Name == "EXTERNAL_INVITE_AWARD" && quest.GetIntCellData("type") == (int)auth &&
                quest.DataCells != null && quest.DataCells["id"].ToString() == id && quest.Status == QuestStatus.Completed)
            {
                return quest;
            }
        }

        return null;
    }

    public void OnRequestSent()
    {
        _requestSent = true;
        UpdateState();
        NotifyObservers();
    }
}
