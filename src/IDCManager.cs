/*
 * Persistent singleton exposing the account details gathered by an idcLoginScript set in the
 * Inspector. It also lets callers rerun that login and builds payment URLs signed with an MD5 of
 * the player name, the game mode and a secret key.
 */
using UnityEngine;
using System;
using System.Text;

public class IDCManager : MonoBehaviour
{
	public static IDCManager Instance { get; private set; }
	
	[SerializeField]
	private idcLoginScript _idcLoginController;
	
	public string UserId
	{
		get{return _idcLoginController.IDCUserId;}
	}
	
	public string GameUserId
	{
		get { return _idcLoginController.AccountId; }
	}
	
	public string GameLogin
	{
		get { return _idcLoginController.Login; }
	}
	
	public string GameNick
	{
		get { return _idcLoginController.Nick; }
	}
	
	public string PassMd5
	{
		get { return _idcLoginController.PassMD5; }
	}
	
	private void Awake()
	{
		// A later copy destroys its GameObject, so Instance keeps pointing at the first one.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	/// <summary>
	/// Runs the login synchronously and returns LoginError: empty on success, otherwise
	/// NO_IDC_TOKEN or the native status description.
	/// </summary>
	public string Login()
	{
		_idcLoginController.DoLogin();
		return _idcLoginController.LoginError;
	}
	
	/// <summary>
	/// Lowercase hex MD5 of the UTF-8 input, always 32 characters long.
	/// </summary>
	private static string GetMd5Hash(string input)
    {
        System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();
        // Byte array representation of source string
        byte[] sourceBytes = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
        // Create a new Stringbuilder to collect the bytes and create a string
        System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
        // Loop through each byte of the hashed data and format each one as a hexadecimal string.
        for (int i = 0; i < sourceBytes.Length; i++)
        {
            sBuilder.Append(sourceBytes[i].ToString("x2"));
        }
        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
	
	/// <summary>
	/// urlTemplate must use the placeholders {0} to {3}, which are filled with the game ID, player
	/// name, signature and game mode in that order. The signature hashes the name, mode and key
	/// concatenated.
	/// </summary>
	public string FillPaymentURLParams(string urlTemplate)
	{
		string psk = "YOUR_PAYMENT_SECRET_KEY";
		string IDC_GAME_ID = "YOUR_IDC_GAME_ID";
		string IDC_GAME_MODE = "1";
		string identificator = AstroLords.Player.PlayerModel.CurrPlayerName;
		string sign = GetMd5Hash(AstroLords.Player.PlayerModel.CurrPlayerName + IDC_GAME_MODE + psk);
		
		return string.Format(urlTemplate, IDC_GAME_ID, identificator, sign, IDC_GAME_MODE);
	}
}
