/*
 * Base for a paged, endlessly scrolling list of friend rows. Subclasses supply friend ids, counts
 * and models for one network. Every frame, Update hands the current id list and row cache to
 * AppUtils.UpdateEndlessScroll, and rows are bound through GetFriendById. Start hides the row
 * template and calls InitSocial, enabling refreshes the empty-list tip, disabling destroys all
 * rows and OnDestroy calls DestroySocial.
 */
using System;
using System.Collections.Generic;
using AstroLords.Observers;
using AstroLords.Quests;
using Steamworks;
using UnityEngine;

public abstract class SocialFriendsView : MonoBehaviour, IObserver
{
	[SerializeField]
	private int _pageSize = 10;

	[SerializeField]
	private UIGrid _itemsGrid;

	[SerializeField]
	private UIDraggablePanel _itemsPanel;

	[SerializeField]
	private GameObject _noFriendsTip;

	[SerializeField]
	private DiplomacyFriendItem _itemPrefab;

	/// <summary>
	/// Passed by ref to the scroll helper each frame, so its value carries over from one frame to
	/// the next.
	/// </summary>
	private int _currOffset = 0;

	private List<DiplomacyFriendItem> _shownFriends = new List<DiplomacyFriendItem>();

	[SerializeField]
	private UISprite _startScrollHlp;

	[SerializeField]
	private UISprite _endScrollHlp;

	private void Start()
	{
		_itemPrefab.gameObject.SetActive(false);

		InitSocial();
	}

	private void OnEnable()
	{
		UpdateData(null);
	}

	protected virtual void OnDisable()
	{
		ClearItems();
	}

	protected abstract void InitSocial();

	protected abstract void DestroySocial();

	private void OnDestroy()
	{
		DestroySocial();
	}

	private void ClearItems()
	{
		foreach (DiplomacyFriendItem friend in _shownFriends)
		{
			NGUITools.DestroyImmediate(friend.gameObject);
		}
		_shownFriends.Clear();
	}

	public void UpdateData(IObservable data)
	{
		UpdateView();
	}

	/// <summary>
	/// Only toggles the no-friends tip; the rows themselves are handled in Update.
	/// </summary>
	protected void UpdateView()
	{
		Debug.Log("SocialFriendsView.UpdateView called");
		GameObjectUtils.setActive(_noFriendsTip, GetFriendsCount() == 0);
	}

	protected abstract List<string> GetShownFriendIds();

	protected abstract int GetFriendsCount();

	protected abstract Assets.Scripts.AstroLords.Config.AuthType GetCurrSocialAuthType();

	protected abstract SocialFriendModel GetFriendById(string friendId);

	protected abstract void OnInvitePressed(string friendId);

	// The model that the friend's shown row follows.
	protected SocialFriendModel GetShownFriend(string friendId)
	{
		// A row for friendId must be shown. Otherwise Find returns null and reading Model throws.
		return _shownFriends.Find(view => view.Model.Id == friendId).Model;
	}

    private void Update()
    {
        AppUtils.UpdateEndlessScroll(
            GetShownFriendIds(),
            _shownFriends,
            (friendId, view) =>
            {
                view.SetFriend(GetFriendById(friendId), OnInvitePressed, OnClaimPressed);
            },
            _itemPrefab,
            _itemsPanel,
            _itemsGrid,
            ref _currOffset,
            _pageSize,
            usingAlphaDynamic: false
            );
    }
    
    public void OnClaimPressed(string friendId)
	{
		Claim(friendId);
	}

	/// <summary>
	/// Does nothing when the friend has no completed award quest; otherwise sends the claim by the
	/// quest's id.
	/// </summary>
	protected virtual void Claim(string friendId)
	{
		QuestModel rewardQuest = GetFriendById(friendId).RewardQuest;
		if (rewardQuest == null)
		{
			return;
		}
		QuestsController.Instance.SendClaimRewardRequest(rewardQuest.Id);
	}
}
