// The MainMenu scene's services: GPG_Manager with the menu's Play Games buttons, ReportAnalytics, and
// buttons sending GameAnalytics design, progression and resource events (GA_Design, GA_Progression
// and GA_Resource are static classes, so the buttons call them directly).
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildMainMenu_Services()
    {
        GPG_Manager gpg = Make<GPG_Manager>("GPG_Manager");
        Make<ReportAnalytics>("ReportAnalytics");

        Transform menu = Make("ServicesMenu").transform;
        MakeButton("Leaderboards", menu, gpg.ShowAllLeaderBoards);
        MakeButton("Leaderboard", menu, () => gpg.ShowLeaderBoard("leaderboard_battles_won"));
        MakeButton("SubmitScore", menu, () => gpg.AddScoreToLeaderBorad("leaderboard_battles_won", 1500));
        MakeButton("UnlockAchievement", menu, () => gpg.UnlockAchievement("achievement_first_victory"));
        MakeButton("IncrementAchievement", menu, () => gpg.IncrementAchievement("achievement_veteran", 1));
        MakeButton("Achievements", menu, gpg.ShowAchievementsUI);
        MakeButton("LogOut", menu, gpg.OnLogOut);

        MakeButton("DesignEvent", menu, () => GA_Design.NewEvent("MainMenu:Play", 1));
        MakeButton("ProgressionEvent", menu, () => GA_Progression.NewEvent(GAProgressionStatus.Complete, "Level1", "Battle", 120));
        MakeButton("ResourceEvent", menu, () => GA_Resource.NewEvent(GAResourceFlowType.Sink, "Gems", 10, "Upgrade", "Archer"));
    }
}
