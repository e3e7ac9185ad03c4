using System.Linq;
using GameAnalyticsSDK.Wrapper;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServicesTests
{
    // splash, then the MainMenu with its services, with or without a Play Games account
    static void StartAtMainMenu(string account)
    {
        TestWorld.NewRun();
        PlayGamesPlatform.SignedInAccount = account;
        PlayGamesPlatform.Requests.Clear();
        GA_Wrapper.Events.Clear();
        SceneManager.LoadScene(0);
        Engine.Step();
        Engine.Run(2.5f);
    }

    static void Press(params string[] buttons)
    {
        foreach (string b in buttons) Program.Press("ServicesMenu/" + b);
    }

    [Fact]
    public void SignedInMenuButtonsReachPlayGames()
    {
        StartAtMainMenu("player");
        Assert.True(GPG_Manager.Instance.IsUserLoggedIn);
        // The final Leaderboards press comes after LogOut and adds no request, so SignOut is the
        // last entry.
        Press("Leaderboards", "Leaderboard", "SubmitScore", "UnlockAchievement", "IncrementAchievement", "Achievements", "LogOut", "Leaderboards");
        Assert.Equal(new[]
        {
            "Authenticate player",
            "ShowLeaderboardUI (all leaderboards)",
            "ShowLeaderboardUI leaderboard_battles_won",
            "ReportScore 1500 to leaderboard leaderboard_battles_won",
            "ReportProgress achievement_first_victory to 100%",
            "IncrementAchievement achievement_veteran by 1",
            "ShowAchievementsUI",
            "SignOut player",
        }, PlayGamesPlatform.Requests);
    }

    [Fact]
    public void WithoutAccountLoginFailsAndNothingIsSent()
    {
        StartAtMainMenu(null);
        Assert.False(GPG_Manager.Instance.IsUserLoggedIn);
        Press("Leaderboards", "Leaderboard", "SubmitScore", "UnlockAchievement", "IncrementAchievement", "Achievements", "LogOut");
        // Without an account, authentication fails and every button sends nothing, not even the
        // authenticate request.
        Assert.Empty(PlayGamesPlatform.Requests);
    }

    [Fact]
    public void ReturningToMainMenuKeepsTheFirstManagerSignedInOnce()
    {
        StartAtMainMenu("player");
        GPG_Manager first = GPG_Manager.Instance;
        SceneManager.LoadScene("MainMenu");
        Engine.Run(0.1f);
        // Loading the menu again keeps the first manager as the only one, and it does not
        // authenticate a second time.
        Assert.Same(first, GPG_Manager.Instance);
        Assert.Single(Object.FindObjectsOfType<GPG_Manager>());
        Assert.Equal(new[] { "Authenticate player" }, PlayGamesPlatform.Requests);
    }

    [Fact]
    public void AnalyticsReportsSessionAndMenuEvents()
    {
        StartAtMainMenu(null);
        // Only the pause, resume, menu buttons and quit that follow add events, after GameStart
        // from the start-up.
        Engine.Pause(false);    // a resume without a pause sends nothing
        Engine.Pause(true);
        Engine.Pause(false);
        Press("DesignEvent", "ProgressionEvent", "ResourceEvent");
        Engine.Quit();
        Assert.Equal(new[]
        {
            "progression status=Start progression01=GameStart",
            "progression status=Complete progression01=GamePaused",
            "progression status=Start progression01=GameResume",
            "design eventName=MainMenu:Play value=1",
            "progression status=Complete progression01=Level1 progression02=Battle score=120",
            "resource flowType=Sink currency=Gems amount=10 itemType=Upgrade itemId=Archer",
            "progression status=Complete progression01=GameQuit",
        }, GA_Wrapper.Events.Select(e => e.ToString()));
    }
}
