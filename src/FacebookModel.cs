/*
 * Holds the shared Facebook friend list. InitWithJson rebuilds it from a JSON reply with one
 * SocialFriendModel per entry, then refreshes each friend's reward quest, sorts by State and
 * notifies observers. Between OnLoggedIn and OnLoggedOut the model also observes QuestsModel. Each
 * quest change then runs UpdateData, which repeats that refresh, sort and notify.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Observers;
using AstroLords.Quests;
using System.Linq;
using LitJson;
using UnityEngine;

public class FacebookModel : Observable, IObserver
{
    private static FacebookModel _instance;

    public List<SocialFriendModel> _friendsList;

    private FacebookModel()
    {
        _friendsList = new List<SocialFriendModel>();
    }

    public static FacebookModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FacebookModel();
            }
            return _instance;
        }
    }

    public static void OnLoggedIn()
    {
        QuestsModel.Instance.AddObserver(Instance);
    }

    public static void OnLoggedOut()
    {
        QuestsModel.Instance.RemoveObserver(Instance);
    }

    public void UpdateData(IObservable data)
    {
        UpdateRewardAndSortFriends();
        NotifyObservers();
    }

    public IEnumerable<SocialFriendModel> FriendsList { get { return _friendsList; } }

    public int Count { get { return _friendsList.Count; } }

    /// <summary>
    /// Linear search that returns null when no friend has this id; if ids repeat, the first match
    /// in list order wins.
    /// </summary>
    public SocialFriendModel GetFriend(string id)
    {
        foreach (var friend in _friendsList)
        {
            if (friend.Id == id)
            {
                return friend;
            }
        }

        return null;
    }

    public void InitWithJson(string json)
    {
        Debug.Log("FacebookFriends::InitWithJson: " + json);
        // EndBatchChange sits outside the try, so the batch is closed even when parsing fails. By
        // then the list is already cleared and stays empty.
        StartBatchChange();
        this.Clear();
        try
        {
            JsonData jsonData = JsonMapper.ToObject(json);

            Debug.Log("JsonData: " + jsonData.ToJson());
            JsonData datasetJsonData = jsonData["data"];

            Debug.Log("Data: " + datasetJsonData.ToJson());

            for (int i=0;i< datasetJsonData.Count; i++)             
            {
                try
                {
                    JsonData friendJsonData = datasetJsonData[i];

                    Debug.Log("FriendData: " + friendJsonData.ToJson());

                    // Entries that are not JSON objects are skipped. An entry whose id, name or
                    // picture.data.url is missing or not a string throws, and the inner catch logs
                    // and drops only that friend.
                    IDictionary friendProp = friendJsonData as IDictionary;
                    if (friendProp == null)
                        continue;

                    string id = (string) friendJsonData["id"];
                    string name = (string) friendJsonData["name"];
                    string picture = (string) friendJsonData["picture"]["data"]["url"];

                    bool installed = false;
                    if (friendProp.Contains("installed"))
                    {
                        installed = (bool) friendJsonData["installed"];
                    }

                    // Score is optional and comes from score.data[0].score:
                    // {"score":{"data":[{"score":120}]}} gives 120, while an empty data array
                    // leaves 0.
                    int score = 0;
                    if (friendProp.Contains("score"))
                    {
                        JsonData scoreJsonData = friendJsonData["score"];
                        JsonData scoreDataJsonData = scoreJsonData["data"];
                        if (scoreDataJsonData.Count > 0)
                        {
                            JsonData firstScoreDataJsonData = scoreDataJsonData[0];
                            score = (int) firstScoreDataJsonData["score"];
                        }
                    }

                    SocialFriendModel friend = new SocialFriendModel(id, 
                        name, 
                        installed, 
                        false,
                        picture,
                        score,
                        AuthType.FACEBOOK);
                    AddFriend(friend);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            UpdateRewardAndSortFriends();

            NotifyObservers();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        EndBatchChange();
    }

    public void AddFriend(SocialFriendModel friend)
    {
        _friendsList.Add(friend);
    }

    /// <summary>
    /// Refreshing the reward quest also recomputes State. The sort then follows the enum's numeric
    /// order: RewardReady first, then AvailableForInvite, InviteSent and IsAppUser last. List.Sort
    /// is unstable, so friends with equal State may change places between calls.
    /// </summary>
    private void UpdateRewardAndSortFriends()
    {
        foreach (SocialFriendModel friend in _friendsList)
        {
            friend.UpdateRewardQuest();
        }

        _friendsList.Sort((friend1, friend2) => friend1.State.CompareTo(friend2.State));
    }

    /// <summary>
    /// Orders only by IsAppUser, with app users first. Unlike InitWithJson it neither refreshes
    /// reward quests nor sorts by State, and it swaps in a new list object.
    /// </summary>
    public void AddFriends(List<SocialFriendModel> friends)
    {
        _friendsList.AddRange(friends);
        _friendsList = _friendsList.OrderByDescending(x => x.IsAppUser).ToList();
        
        NotifyObservers();
    }

    private void Clear()
    {
        _friendsList.Clear();
        NotifyObservers();
    }

    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }
}

/// <summary>
/// Data shapes for a friends reply: a page of extended friends plus paging info.
/// FacebookFriendExtended adds an installed flag and a picture string to FacebookFriend.
/// </summary>
public class FacebookFriendsExtendedResult : FacebookBaseDTO
{
    public FacebookResultsPaging paging;
    public List<FacebookFriendExtended> data = new List<FacebookFriendExtended>();
}



public class FacebookFriendExtended : FacebookFriend
{
    public bool installed;
    public string picture;
}

public class FacebookPicture : FacebookBaseDTO
{
}
