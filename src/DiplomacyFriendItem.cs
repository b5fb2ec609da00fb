/*
 * Shows one friend in a list. The list hands each row a model and two callbacks through SetFriend,
 * the row registers as the model's observer, and every notification redraws it from the model.
 * Clicks pass the friend's id to the callbacks.
 */
using System;
using AstroLords.Observers;
using UnityEngine;

/// <summary>
/// A friend row: name, avatar and one state mark (invite button, invite sent, plays the game,
/// claim button). It follows its model's notifications.
/// </summary>
public class DiplomacyFriendItem : MonoBehaviour, IObserver
{
	[SerializeField] private UILabel _name;
	[SerializeField] private UITexture _avatar;
	[SerializeField] private GameObject _inviteButton;
	[SerializeField] private GameObject _inviteSentMark;
	[SerializeField] private GameObject _appUserMark;
	[SerializeField] private GameObject _claimButton;
	[SerializeField] private UIEventListener _inviteListener;
	[SerializeField] private UIEventListener _claimListener;

	private SocialFriendModel _model;
	private Action<string> _onInvite;
	private Action<string> _onClaim;

	public SocialFriendModel Model
	{
		get { return _model; }
	}

	private void Awake()
	{
		if (_inviteListener != null) _inviteListener.onClick += OnInviteClick;
		if (_claimListener != null) _claimListener.onClick += OnClaimClick;
	}

	public void SetFriend(SocialFriendModel model, Action<string> onInvite, Action<string> onClaim)
	{
		// Detaching from the previous model first keeps a reused row from also following the
		// friend it showed before.
		if (_model != null) _model.RemoveObserver(this);
		_model = model;
		_onInvite = onInvite;
		_onClaim = onClaim;
		if (_model != null) _model.AddObserver(this);
		Refresh();
	}

	/// <summary>
	/// The argument is ignored, and the row always reads back its own model.
	/// </summary>
	public void UpdateData(IObservable data)
	{
		Refresh();
	}

	private void Refresh()
	{
		if (_model == null) return;
		if (_name != null) _name.text = _model.Name;
		SocialFriendModel.StatusEnum state = _model.State;
		// Each mark is shown only when the state matches it, so at most one of them is visible.
		GameObjectUtils.setActive(_inviteButton, state == SocialFriendModel.StatusEnum.AvailableForInvite);
		GameObjectUtils.setActive(_inviteSentMark, state == SocialFriendModel.StatusEnum.InviteSent);
		GameObjectUtils.setActive(_appUserMark, state == SocialFriendModel.StatusEnum.IsAppUser);
		GameObjectUtils.setActive(_claimButton, state == SocialFriendModel.StatusEnum.RewardReady);
		// A model without an avatar leaves the texture already on the row.
		if (_avatar != null && _model.Avatar != null) _avatar.mainTexture = _model.Avatar;
	}

	// A row without a model (the template) ignores its buttons.
	private void OnInviteClick(GameObject go)
	{
		if (_model == null) return;
		if (_onInvite != null) _onInvite(_model.Id);
	}

	private void OnClaimClick(GameObject go)
	{
		if (_model != null && _onClaim != null) _onClaim(_model.Id);
	}

	private void OnDestroy()
	{
		// Leaving the model's observer list keeps the model from notifying a destroyed row.
		if (_model != null) _model.RemoveObserver(this);
		_model = null;
	}
}
