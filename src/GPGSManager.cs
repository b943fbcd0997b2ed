/*
 * Signs the player in to Google Play Games, reports scores and shows the leaderboard through
 * Unity's Social API. A single instance survives scene loads. Its Start initializes and activates
 * the Play Games platform when the device reports a network, then authenticates. A successful
 * sign-in marks the session connected and stores the player's name.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPGSManager : MonoBehaviour {
	public static string playerName = string.Empty;
	private static bool isConnected;
	private static string id_IOS_LB = "riseup";
	public static GPGSManager instance;
	static System.Action<bool> gh;
	static System.Action<bool> gi;
	private void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
			return;
		}
	}
	void Start() {
		if(hasCon())
			Init();
	}
	
	private static void Init() {
		try {
			PlayGamesClientConfiguration config =
				new PlayGamesClientConfiguration.Builder()
						.Build();
			PlayGamesPlatform.InitializeInstance(config);
			PlayGamesPlatform.Activate();
		}
		catch(System.Exception e) {
			Debug.Log("*****************GPGS INIT ERROR**************");
		}
		// Login still runs if initialization threw, because the catch only logs.
		if(!isConnected)
			Login();
	}
	
	private static void Login() {
		// The reachability check guards the whole try/catch, so nothing is attempted without a
		// network.
		if(hasCon())
		try {
		Social.localUser.Authenticate((bool success) => {
			if (success)
				AfterLogin();
			return;
		});
		}
		catch(System.Exception e) {
			Debug.Log("*****************GPGS LOGIN ERROR**************");
		}
	}
	
	private static void AfterLogin() {
		isConnected = true;
		playerName = Social.localUser.userName;
	}
	
	public static void SendHighScore(int score) {
		if (Social.localUser.authenticated) {
			Social.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool success) => {
			});
		}
	}
	
	
	public void ShowLeaderboard()
	{
		if(Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
		} else
		{
			if(hasCon())
			Login ();
		}
	}
	
	/// <summary>
	/// Only the device's reported reachability is checked, not whether the services answer.
	/// </summary>
	public static bool hasCon () {
		return (Application.internetReachability != NetworkReachability.NotReachable);
	}

}
