/*
 * Keeps one GameCenterController across scene loads; a newly awakened instance destroys the
 * earlier one's game object and replaces it.
 */
using UnityEngine;

public class GameCenterController : MonoBehaviour
{
    public static GameCenterController Instance { get; private set; }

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
}
