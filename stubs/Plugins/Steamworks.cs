// Stands in for the Steamworks API of the Steam client: friends from a JSON file (STEAM_FRIENDS_FILE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }
    }

    public enum EFriendFlags
    {
        k_EFriendFlagAll = 0xFFFF,
    }

    public enum EPersonaState
    {
        k_EPersonaStateOffline,
        k_EPersonaStateOnline,
        k_EPersonaStateBusy,
        k_EPersonaStateAway,
        k_EPersonaStateSnooze,
        k_EPersonaStateLookingToTrade,
        k_EPersonaStateLookingToPlay,
    }

    public static class SteamFriends
    {
        internal class Friend
        {
            public ulong Id;
            public string Name = string.Empty;
            public EPersonaState State;
            public int Avatar = 64;
        }

        public static int GetFriendCount(EFriendFlags flags)
        {
            // The flags are ignored and every friend in the file counts, unlike Steamworks, which
            // counts only the friends matching them.
            return ReadFriends().Count;
        }

        public static CSteamID GetFriendByIndex(int index, EFriendFlags flags)
        {
            List<Friend> friends = ReadFriends();
            return new CSteamID(index >= 0 && index < friends.Count ? friends[index].Id : 0UL);
        }

        public static EPersonaState GetFriendPersonaState(CSteamID id)
        {
            Friend friend = Find(id);
            return friend != null ? friend.State : EPersonaState.k_EPersonaStateOffline;
        }

        public static string GetFriendPersonaName(CSteamID id)
        {
            Friend friend = Find(id);
            return friend != null ? friend.Name : string.Empty;
        }

        // The handle is the avatar's side in pixels; 0 means no avatar.
        public static int GetMediumFriendAvatar(CSteamID id)
        {
            Friend friend = Find(id);
            return friend != null ? friend.Avatar : 0;
        }

        public static bool InviteUserToGame(CSteamID id, string connectString)
        {
            Friend friend = Find(id);
            if (friend == null)
            {
                return false;
            }
            // The invite is only logged and never reaches anyone, unlike Steamworks, which sends
            // it through the Steam client.
            Debug.Log("Steam invite sent to " + friend.Name + " (" + id.m_SteamID + "): " + connectString);
            return true;
        }

        private static Friend Find(CSteamID id)
        {
            return ReadFriends().Find(f => f.Id == id.m_SteamID);
        }

        // Read on every use: {"friends":[{"id":"7656...","name":"Ann","state":"Online","avatar":64}]}.
        internal static List<Friend> ReadFriends()
        {
            List<Friend> friends = new List<Friend>();
            string file = Environment.GetEnvironmentVariable("STEAM_FRIENDS_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return friends;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                JsonElement list;
                if (document.RootElement.ValueKind != JsonValueKind.Object || !document.RootElement.TryGetProperty("friends", out list))
                {
                    return friends;
                }
                foreach (JsonElement item in list.EnumerateArray())
                {
                    Friend friend = new Friend();
                    JsonElement value;
                    if (item.TryGetProperty("id", out value))
                    {
                        friend.Id = value.ValueKind == JsonValueKind.Number ? value.GetUInt64() : ulong.Parse(value.GetString());
                    }
                    if (item.TryGetProperty("name", out value))
                    {
                        friend.Name = value.GetString();
                    }
                    if (item.TryGetProperty("state", out value))
                    {
                        friend.State = value.ValueKind == JsonValueKind.Number ? (EPersonaState)value.GetInt32() : ParseState(value.GetString());
                    }
                    if (item.TryGetProperty("avatar", out value))
                    {
                        friend.Avatar = value.GetInt32();
                    }
                    friends.Add(friend);
                }
            }
            return friends;
        }

        private static EPersonaState ParseState(string name)
        {
            EPersonaState state;
            string full = name.StartsWith("k_EPersonaState") ? name : "k_EPersonaState" + name;
            return Enum.TryParse(full, true, out state) ? state : EPersonaState.k_EPersonaStateOffline;
        }
    }

    public static class SteamUtils
    {
        public static bool GetImageSize(int image, out uint width, out uint height)
        {
            width = image > 0 ? (uint)image : 0;
            height = width;
            return image > 0;
        }

        // Row y of the image has y in its red channel (and x in green), so a vertical flip shows.
        public static bool GetImageRGBA(int image, byte[] dest, int destSize)
        {
            uint width;
            uint height;
            if (!GetImageSize(image, out width, out height) || dest == null || destSize < width * height * 4 || dest.Length < destSize)
            {
                return false;
            }
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int i = (y * (int)width + x) * 4;
                    dest[i] = (byte)y;
                    dest[i + 1] = (byte)x;
                    dest[i + 2] = 0;
                    dest[i + 3] = 255;
                }
            }
            return true;
        }
    }

    public static class SteamUserStats
    {
        public static bool SetAchievement(string name)
        {
            // This always returns true and sets nothing, even for a name that no achievement has,
            // where Steamworks returns false.
            Debug.Log("Steam achievement: " + name);
            return true;
        }

        public static bool StoreStats()
        {
            // Nothing is uploaded, unlike Steamworks, which sends the stats to the Steam servers;
            // this always reports success.
            return true;
        }
    }
}
