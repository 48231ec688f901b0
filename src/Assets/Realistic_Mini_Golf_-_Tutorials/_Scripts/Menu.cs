/*
 * Drives the mini golf main menu. Awake activates the Google Play Games platform and publishes
 * this instance in the static field. Start then reads the stored "signedin" preference to decide
 * whether to authenticate silently, skip sign-in, or show the sign-in prompt. Button handlers
 * switch panels along the path Play, then Practice or Normal, then Players, then Courses; Courses
 * hands control to the game canvas. Every handler except Quit also sets this canvas's
 * planeDistance to its own fixed value.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
	public static Menu menu;
	public GameObject[] courses;
	public GameObject singlePlayer;
	public Canvas menuCanvas;
	public Canvas gameCanvas;
	public Camera menuCam;
	public bool signedIn = false;
	public GameObject twoPlayer;
	public GameObject modePanel;
	public GameObject playersPanel;
	public GameObject coursesPanel;
	public GameObject signInPanel;
	public GameObject recordsPanel;
	public GameObject settingsPanel;
	public bool practice = false;
	public int players;
	void Awake(){
		PlayGamesPlatform.Activate ();
		menu = this;

	}
	void Start () {
		// Stored value 1 authenticates silently, 2 means the user picked Never and skips the
		// prompt, and 0 or a missing key shows the prompt.
		if (PlayerPrefs.GetInt ("signedin", 0) == 1) {
			Social.localUser.Authenticate (  
				(bool success) => {
					signedIn = success;
					
					PlayerPrefs.SetInt("signedin", 1);
					signInPanel.SetActive(false);
				}
			);
		}else if(PlayerPrefs.GetInt ("signedin", 0) == 2){
			signedIn = false;
			signInPanel.SetActive(false);
		}
		else {
			signInPanel.SetActive(true);
		}

		GetComponent<Canvas>().planeDistance = 14;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Play(){
		modePanel.SetActive (true);
		GetComponent<Canvas>().planeDistance = 13;
	}
	public void Practice(){
		practice = true;
		players = 1;
		coursesPanel.SetActive (true);
		modePanel.SetActive (false);
		GetComponent<Canvas>().planeDistance = 12;
	}
	/// <summary>
	/// A value other than 1 or 2 leaves players unchanged but still opens the course panel.
	/// </summary>
	public void Players(int num){
		if (num == 1) {
			players = 1;
		} else if (num == 2) {
			players = 2;
		}
		coursesPanel.SetActive (true);
		GetComponent<Canvas>().planeDistance = 11;
	}
	public void Normal(){
		practice = false;
		playersPanel.SetActive (true);
		modePanel.SetActive (false);
		GetComponent<Canvas>().planeDistance = 10;
	}
	/// <summary>
	/// Close hides every menu panel first, so none stay visible over the game. num must be a valid
	/// index into courses.
	/// </summary>
	public void Courses(int num){
		Close ();

		for (int i = 0; i < courses.Length; i++) {
			courses[i].SetActive (false);
		}
		courses [num].SetActive (true);
		PlayerPrefs.SetInt ("scorecard", num);
		// Any count other than 1, including the default 0, selects the two-player interface.
		if (players == 1) {
			twoPlayer.gameObject.SetActive (false);
			singlePlayer.gameObject.SetActive (true);
		} else {
			singlePlayer.gameObject.SetActive (false);
			twoPlayer.gameObject.SetActive (true);
		}
		gameCanvas.gameObject.SetActive (true);
		menuCam.gameObject.SetActive (false);
		menuCanvas.gameObject.SetActive (false);
		GetComponent<Canvas>().planeDistance = 9;
		
	}
	public void SignIn(){
		Social.localUser.Authenticate (  
			(bool success) => {
				// On failure it stores 0, so the prompt appears again on the next launch.
				PlayerPrefs.SetInt("signedin", success ? 1 : 0);
				signedIn = success;
				
				signInPanel.SetActive(false);
			} 
		);
		GetComponent<Canvas>().planeDistance = 8;
	}
	public void No(){
		signedIn = false;
		// Storing 0 rather than 2 declines only for now, and the prompt returns on the next
		// launch.
		PlayerPrefs.SetInt ("signedin", 0);
		signInPanel.SetActive (false);
		GetComponent<Canvas>().planeDistance = 7;
	}
	public void Never(){

		signedIn = false;
		signInPanel.SetActive (false);
		PlayerPrefs.SetInt ("signedin", 2);
		GetComponent<Canvas>().planeDistance = 6;
	}
	public void Close(){
		modePanel.SetActive (false);
		playersPanel.SetActive (false);
		coursesPanel.SetActive (false);
		recordsPanel.SetActive (false);
		settingsPanel.SetActive (false);
		signInPanel.SetActive (false);
		GetComponent<Canvas>().planeDistance = 5;
	}
	public void Quit(){
		Application.Quit ();

	}
	public void Records(){
		// Records need a signed-in user, so otherwise the sign-in prompt opens instead.
		if (signedIn) {
			recordsPanel.SetActive (true);
		} else {
			signInPanel.SetActive (true);
		}
		GetComponent<Canvas>().planeDistance = 4;
	}
	public void Settings(){
		settingsPanel.SetActive (true);
		playersPanel.SetActive (false);
		GetComponent<Canvas>().planeDistance = 3;
		
	}
	public void Leaderboards(){
		recordsPanel.SetActive (false);
		Social.ShowLeaderboardUI ();
		GetComponent<Canvas>().planeDistance = 2;
		
	}
	public void Achievements(){
		recordsPanel.SetActive (false);
		Social.ShowAchievementsUI ();
		GetComponent<Canvas>().planeDistance = 1;
		
	}
	
}
