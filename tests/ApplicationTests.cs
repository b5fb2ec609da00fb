/*
 * Checks that adding GameApplication starts the application and registers an AccountManager, and
 * that Quit stops it and clears the global context.
 */
using Assets.Scripts;
using Assets.Scripts.Accounts;
using Aratog.GameServices.Contextual;
using UnityEngine;
using Xunit;

public class ApplicationTests : GameTest
{
    [Fact]
    public void AwakeStartsTheApplicationAndQuitStopsIt()
    {
        Add<GameApplication>();
        Assert.Contains("Application started", Output);
        Assert.IsType<AccountManager>(GlobalContextManager.Current.Get<IAccountManager>());

        Application.Quit();
        Assert.Contains("Application stopped", Output);
        Assert.Null(GlobalContextManager.Current);
    }
}
