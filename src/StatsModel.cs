/*
 * Tracks total play time across sessions in PlayerPrefs and raises one-off events at 15, 30 and 60
 * minutes. StatsController feeds time through the SecondsInGameCumulative setter. The setter saves
 * the total about once a minute and then checks the milestones. Each milestone's fired flag is
 * also stored in PlayerPrefs, so it stays fired in later sessions.
 */
using System;
using UnityEngine;

public static class StatsModel
{
    private const string SecondsInGameCumulativeKey = "SecondsInGameCumulative";
    private const float SavingSecondsInterval = 60;

    private const string InGameFor15MinutesCumulativeEventFiredKey = "InGameFor15MinutesCumulativeEventFired";
    private const string InGameFor30MinutesCumulativeEventFiredKey = "InGameFor30MinutesCumulativeEventFired";
    private const string InGameFor60MinutesCumulativeEventFiredKey = "InGameFor60MinutesCumulativeEventFired";

    public static Action inGameFor15MinutesCumulativeEvent;
    public static Action inGameFor30MinutesCumulativeEvent;
    public static Action inGameFor60MinutesCumulativeEvent;

    private static float _secondsInGameCumulative;
    /// <summary>
    /// Not loaded at startup, so it begins at 0. The first set in a session therefore saves at once
    /// whenever the loaded total exceeds 60 s.
    /// </summary>
    private static float _savedSecondsInGame;
    private static bool _inGameFor15MinutesCumulativeEventFired;
    private static bool _inGameFor30MinutesCumulativeEventFired;
    private static bool _inGameFor60MinutesCumulativeEventFired;

    /// <summary>
    /// Missing keys read as 0, so a first run starts at 0 seconds with every milestone unfired.
    /// </summary>
    static StatsModel()
    {
        _secondsInGameCumulative = PlayerPrefs.GetFloat(SecondsInGameCumulativeKey);

        _inGameFor15MinutesCumulativeEventFired =
            Convert.ToBoolean(PlayerPrefs.GetInt(InGameFor15MinutesCumulativeEventFiredKey));
        _inGameFor30MinutesCumulativeEventFired =
            Convert.ToBoolean(PlayerPrefs.GetInt(InGameFor30MinutesCumulativeEventFiredKey));
        _inGameFor60MinutesCumulativeEventFired =
            Convert.ToBoolean(PlayerPrefs.GetInt(InGameFor60MinutesCumulativeEventFiredKey));
    }

    public static float SecondsInGameCumulative
    {
        get { return _secondsInGameCumulative; }
        set
        {
            _secondsInGameCumulative = value;

            // Saves only once the total passes the last saved value by more than 60 s. With 900 s
            // loaded, the first set saves about 900, and the next save waits until just over 960.
            if (_secondsInGameCumulative > _savedSecondsInGame + SavingSecondsInterval)
            {
                PlayerPrefs.SetFloat(SecondsInGameCumulativeKey, _secondsInGameCumulative);
                _savedSecondsInGame = _secondsInGameCumulative;
            }

            CheckFireTimeInGameCumulativeEvents();
        }
    }

    public static bool InGameFor15MinutesCumulativeEventFired
    {
        get { return _inGameFor15MinutesCumulativeEventFired; }
        private set
        {
            _inGameFor15MinutesCumulativeEventFired = value;
            PlayerPrefs.SetInt(InGameFor15MinutesCumulativeEventFiredKey, Convert.ToInt32(_inGameFor15MinutesCumulativeEventFired));
        }
    }

    public static bool InGameFor30MinutesCumulativeEventFired
    {
        get { return _inGameFor30MinutesCumulativeEventFired; }
        private set
        {
            _inGameFor30MinutesCumulativeEventFired = value;
            PlayerPrefs.SetInt(InGameFor30MinutesCumulativeEventFiredKey, Convert.ToInt32(_inGameFor30MinutesCumulativeEventFired));
        }
    }

    public static bool InGameFor60MinutesCumulativeEventFired
    {
        get { return _inGameFor60MinutesCumulativeEventFired; }
        private set
        {
            _inGameFor60MinutesCumulativeEventFired = value;
            PlayerPrefs.SetInt(InGameFor60MinutesCumulativeEventFiredKey, Convert.ToInt32(_inGameFor60MinutesCumulativeEventFired));
        }
    }

    /// <summary>
    /// A milestone fires only while a handler is subscribed. With none, its flag stays false and it
    /// fires on the first later update that has one. Checks run in order, so a total that has
    /// passed 30 minutes fires the 15- and 30-minute events in one call.
    /// </summary>
    private static void CheckFireTimeInGameCumulativeEvents()
    {
        if (SecondsInGameCumulative >= 15 * 60 &&
            !InGameFor15MinutesCumulativeEventFired &&
            inGameFor15MinutesCumulativeEvent != null)
        {
            inGameFor15MinutesCumulativeEvent();
            InGameFor15MinutesCumulativeEventFired = true;
        }

        if (SecondsInGameCumulative >= 30 * 60 &&
            !InGameFor30MinutesCumulativeEventFired &&
            inGameFor30MinutesCumulativeEvent != null)
        {
            inGameFor30MinutesCumulativeEvent();
            InGameFor30MinutesCumulativeEventFired = true;
        }

        if (SecondsInGameCumulative >= 60 * 60 &&
            !InGameFor60MinutesCumulativeEventFired &&
            inGameFor60MinutesCumulativeEvent != null)
        {
            inGameFor60MinutesCumulativeEvent();
            InGameFor60MinutesCumulativeEventFired = true;
        }
    }
}
