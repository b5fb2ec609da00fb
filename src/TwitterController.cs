/*
 * Keeps one TwitterController across scene loads, replacing any earlier instance on wake, and
 * exposes a static login event that carries two strings.
 */
using System.Security.Cryptography;
using UnityEngine;
using System;

public class TwitterController : MonoBehaviour
{
    public static event Action<string, string> LoginSuccessfulEvent;
    public static TwitterController Instance { get; private set; }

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
