// The splash and the consent screen.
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
            // The splash is still up at 4.9 s, and the consent scene is loaded by 5.1 s.
            game.Start();
            Launch.Wait(4.9f);
            Assert.Equal("Splash", Engine.SceneName);
            Launch.Wait(0.2f);
            Assert.Equal("Consent", Engine.SceneName);
        }
    }

    [Theory]
    [InlineData("Ok", 1)]
    [InlineData("No", 0)]
    public void TheConsentAnswerIsSavedOpensTheMenuAndALaterLaunchInitializesFromIt(string answer, int consent)
    {
        using (Launch game = new Launch())
        {
            game.Start();
            Launch.Wait(5.1f);
            Assert.NotNull(GameObject.Find("UserConsent"));
            Host.Call("UserConsent", "PrivacyPolicy");
            Assert.Contains("Application.OpenURL: http://www.gamedeveloper.example/privacypolicy.html", game.Output);
            // Either answer initializes the plugins; Ok grants consent and saves 1 under
            // IsInitialize, No saves 0, and the menu loads 4.9 to 5.1 s later.
            Host.Call("UserConsent", answer);
            Assert.True(PluginsInitialization.isPluginInitialized);
            Assert.Equal(consent == 1, ObveRia.Instance.getMediationManager().userConsent);
            Assert.Equal(consent, PlayerPrefs.GetInt("IsInitialize"));
            Launch.Wait(4.9f);
            Assert.Equal("Consent", Engine.SceneName);
            Launch.Wait(0.2f);
            Assert.Equal("MainMenu", Engine.SceneName);

            // A second launch shows no consent screen after either answer, initializes from the
            // saved answer and reaches the menu within 10.1 s.
            game.Start();
            Launch.Wait(5.1f);
            Assert.Null(GameObject.Find("UserConsent"));
            Assert.True(PluginsInitialization.isPluginInitialized);
            Assert.Equal(consent == 1, ObveRia.Instance.getMediationManager().userConsent);
            Launch.Wait(5f);
            Assert.Equal("MainMenu", Engine.SceneName);
        }
    }
}
