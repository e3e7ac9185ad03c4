using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

/// <summary>
/// Persistent singleton that wraps Google Play Games sign-in, leaderboards and achievements behind
/// the Social API.
/// </summary>
public class GPG_Manager : MonoBehaviour
{
	// Singleton instance
	public static GPG_Manager Instance { get; private set; }

	// To check if user has LogIn or not
	public bool IsUserLoggedIn { get { return isLoggedIn; } }
	private bool isLoggedIn = false;

	// Callback "LogIn" func...
	static Action<bool> loginCallback;

	// Callback "GPG LogIn" func...
	static Action<bool> gpgLoginCallback;

	#region Setup_Functions

	void Awake()
	{
		// The first instance survives scene loads and any later copy destroys itself, so Instance
		// always points at the original.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Debug.Log("Already present a 'Leaderboard' objet in the scene. Destroying the new one.");
			Destroy(gameObject);
		}
	}

	void Start()
	{
        // Activate must run before LogIn, because Social.localUser only routes to Play Games once
        // the platform is active.
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        LogIn();
    }

	// feature to LogIn the user,
	public void LogIn()
	{
		// Authentication is asynchronous, so isLoggedIn stays false until the callback fires, even
		// when sign-in later succeeds.
		Social.localUser.Authenticate((bool success) =>
		{
			if (success)
			{
				Debug.Log("GPG Login Sucess");
				isLoggedIn = true;
			}
			else
			{
				Debug.Log("GPG Login failed");
				isLoggedIn = false;
			}
		});
	}

	#endregion

	#region Leaderboard_Functions

	// feature to show leaderboard,
	public void ShowAllLeaderBoards()
	{
		if (Social.localUser.authenticated)
			Social.ShowLeaderboardUI();
		else
			Debug.Log("User not logged in...");
	}

	// feature to show the particular leaderboard,
	public void ShowLeaderBoard(string leaderboard_id)
	{
		// The cast assumes Play Games is the active platform; it only holds after Activate has run
		// in Start.
		if (Social.localUser.authenticated)
			(Social.Active as PlayGamesPlatform).ShowLeaderboardUI(leaderboard_id);
		else
			Debug.Log("User not logged in...");
	}

	// feature to add score to particular leaderboard,
	public void AddScoreToLeaderBorad(string leaderboard_id, int score)
	{
		// Scores reported while signed out are dropped without any log or callback.
		if (Social.localUser.authenticated)
		{
			Social.ReportScore(score, leaderboard_id, (bool success) =>
			{
				if (success)
					Debug.Log("Update Score Success");
				else
					Debug.Log("Update Score Fail");
			});
		}
	}

	#endregion

	#region Achivements_Functions

	// feature to unlock achievement,
	public void UnlockAchievement(string id)
	{
		// A progress of 100 marks the achievement fully unlocked, and this call does not check
		// sign-in first.
		Social.ReportProgress(id, 100, success =>
		{
			if (success)
				Debug.Log("Acheivement " + id + " is unlocked");
			else
				Debug.Log("Acheivement " + id + " could not unlocked");
		});
	}

	// feature to increment achievement,
	public void IncrementAchievement(string id, int stepsToIncrement)
	{
		(Social.Active as PlayGamesPlatform).IncrementAchievement(id, stepsToIncrement, (bool success) =>
		{
		});
	}

	#endregion

	#region Show_Achievements_Functions

	// feature to show achievements UI,
	public void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}

	#endregion

	#region LogOut_Functions

	// feature to logout...
	public void OnLogOut()
	{
		(Social.Active as PlayGamesPlatform).SignOut();
		isLoggedIn = false;
	}

	#endregion
}
