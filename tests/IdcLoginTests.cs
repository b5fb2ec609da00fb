/*
 * Checks the IDC login manager against an accounts file of one line: a token followed by the
 * account's fields. It covers the inspector token logging in at start, the errors for an unknown
 * or empty token, and the MD5 signature added to the payment URL after a server login.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.AstroLords.Config;
using AstroLords.Services;
using Xunit;

public class IdcLoginTests : GameTest
{
    public IdcLoginTests()
    {
        string accounts = Path.Combine(Dir, "accounts.txt");
        File.WriteAllText(accounts, "tk-ann 501 9001 Ann ann_login 0cc175b9c0f1b6a831c399e269772661\n");
        // setenv writes the native process environment, which Environment.SetEnvironmentVariable
        // does not change on Unix. Dispose removes the entry again with unsetenv.
        setenv("IDC_ACCOUNTS_FILE", accounts, 1);
    }

    public override void Dispose()
    {
        unsetenv("IDC_ACCOUNTS_FILE");
        base.Dispose();
    }

    [Fact]
    public void TheInspectorsTokenLogsInAtStartAndFillsTheAccount()
    {
        idcLoginScript login = Add<idcLoginScript>("token", "tk-ann");
        IDCManager manager = Add<IDCManager>("_idcLoginController", login);
        Frames();

        Assert.Empty(login.LoginError);
        Assert.DoesNotContain("tk-ann", Output);
        // The file's fields map to UserId 501, GameUserId 9001, GameNick Ann and GameLogin
        // ann_login, followed by the hash. The token itself must not appear in the console.
        Assert.Equal(new[] { "501", "9001", "ann_login", "Ann", "0cc175b9c0f1b6a831c399e269772661" }, new[] { manager.UserId, manager.GameUserId, manager.GameLogin, manager.GameNick, manager.PassMd5 });
    }

    [Fact]
    public void AnUnknownTokenOrNoTokenIsAnError()
    {
        // With _loginOnStart off, nothing logs in by itself, so Login is called directly and
        // returns its error text.
        idcLoginScript login = Add<idcLoginScript>("_loginOnStart", false, "token", "tk-bob");
        IDCManager manager = Add<IDCManager>("_idcLoginController", login);
        Assert.Equal("Invalid User ID", manager.Login());

        login.token = "";
        Assert.Equal("NO_IDC_TOKEN", manager.Login());
        Assert.Equal("No login", manager.GameLogin);
    }

    [Fact]
    public void ThePaymentUrlIsSignedWithThePlayersNameModeAndKey()
    {
        StartServer();
        LoginService.Login(AuthType.IDC, "pilot", "5ebe2294ecd0e0f08eab7690d2a6ee69", null);
        Frames(2);

        // The sign is the lowercase hex MD5 of the UTF-8 bytes of name, mode and key joined as
        // Pilot + 1 + the key text. The URL carries Pilot, not the pilot passed to the login.
        string sign = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("Pilot1YOUR_PAYMENT_SECRET_KEY")));
        Assert.Equal("pay?game=YOUR_IDC_GAME_ID&user=Pilot&sign=" + sign + "&mode=1", Add<IDCManager>().FillPaymentURLParams("pay?game={0}&user={1}&sign={2}&mode={3}"));
    }

    [DllImport("libc")]
    private static extern int setenv(string name, string value, int overwrite);

    [DllImport("libc")]
    private static extern int unsetenv(string name);
}
