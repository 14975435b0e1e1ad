// Jobs 1 and 2: the splash and the consent screen.
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashLoadsTheConsentSceneFiveSecondsAfterLoadNextScene()
    {
        using (Launch game = new Launch())
        {
            game.Start();
            Launch.Wait(4.9f);
            Assert.Equal("Splash", Engine.SceneName);
            Launch.Wait(0.2f);
            Assert.Equal("Consent", Engine.SceneName);
        }
    }

    [Fact]
    public void ConsentOkSavesTheAnswerOpensTheMenuAndALaterLaunchSkipsThePanel()
    {
        using (Launch game = new Launch())
        {
            game.Start();
            Launch.Wait(5.1f);
            Assert.NotNull(GameObject.Find("UserConsent"));
            Host.Call("UserConsent", "Ok");
            Assert.True(PluginsInitialization.isPluginInitialized);
            Assert.Equal(1, PlayerPrefs.GetInt("UserConsent"));
            Assert.Equal(1, PlayerPrefs.GetInt("IsInitialize"));
            Launch.Wait(4.9f);
            Assert.Equal("Consent", Engine.SceneName);
            Launch.Wait(0.2f);
            Assert.Equal("MainMenu", Engine.SceneName);

            game.Start();
            Launch.Wait(5.1f);
            Assert.Null(GameObject.Find("UserConsent"));
            Assert.True(PluginsInitialization.isPluginInitialized);
            Launch.Wait(5f);
            Assert.Equal("MainMenu", Engine.SceneName);
        }
    }
}
