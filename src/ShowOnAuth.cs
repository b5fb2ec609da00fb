/*
 * On wake, activates exactly one of three objects by the current login type (Facebook, Steam or
 * any other type) and deactivates the other two.
 */
using Assets.Scripts.AstroLords.Config;
using UnityEngine;

public class ShowOnAuth : MonoBehaviour
{
    [SerializeField]
    private GameObject _showOnFBAuth;

    [SerializeField]
    private GameObject _showOnSteamAuth;

    [SerializeField]
    private GameObject _showOnOtherAuth;

    void Awake()
    {
        _showOnFBAuth.SetActive(AppGlobalVariables.authType == AuthType.FACEBOOK);
        _showOnSteamAuth.SetActive(AppGlobalVariables.authType == AuthType.STEAM);
        _showOnOtherAuth.SetActive(AppGlobalVariables.authType != AuthType.FACEBOOK && AppGlobalVariables.authType != AuthType.STEAM);
    }
}
