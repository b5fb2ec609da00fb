/*
 * A single persistent object that adds each frame's duration to StatsModel's play-time total,
 * which drives that model's periodic saving and milestone events.
 */
using UnityEngine;

public class StatsController : MonoBehaviour
{
    public static StatsController Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyObject(Instance.gameObject);
            Instance = null;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        StatsModel.SecondsInGameCumulative += Time.deltaTime;
    }
}
