/*
 * Keeps one instance alive across scenes; a newer copy destroys the older one's game object and
 * takes over Instance.
 */
using UnityEngine;

public class PlayHavenController : MonoBehaviour
{
    public  static PlayHavenController Instance { get; private set; }

    #region Unity

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
            Instance = null;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    #endregion
}
