/*
 * Shows the end-of-level screen chosen by the "GameOver" preference string, which HudCamera sets
 * to "Skip" or "TimeUp" and which can also be "Crash" or "LevelComplete". For each case it logs
 * the screen to analytics, plays a sound and switches on the matching panel. On a skip, or on the
 * first completion of the highest unlocked level, it raises "UnlockedLevel" by one. Its buttons
 * return to the menu, move "Level" forward, or replay the level. Both Next and Restart go through
 * wait, which shows the interstitial that Awake loaded and then opens the level scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public GameObject crash;
	public GameObject timeUp;
	public GameObject levelComplete;
	public GameObject nextButton;
	public GameObject loading;
	public Text earningTxt;
	public GameObject totalEarningTxt;
	public Text timeTxt;
	public GameObject RateUsDialogue;

	public AudioClip levelCompleteClip;
	public AudioClip gameoverclip;

	public int totalEarning;
	
	public GameObject skipDialog; 
	
	void Awake(){
		// The interstitial is loaded as the scene opens so that wait can show it two seconds after
		// a button press.
		AdmobAd.Instance ().LoadInterstitialAd (true);
	
	}
	// Use this for initialization
	void Start () {
		// The four checks are separate ifs on the same string, so a value that matches none of
		// them turns on no panel here.
		if (PlayerPrefs.GetString ("GameOver") == "Skip") {
			GoogleAnalytics.instance.LogScreen ("LevelSkipped= " + PlayerPrefs.GetInt ("Level"));

			// Progress moves only when the skipped level is the highest unlocked one: with
			// UnlockedLevel 4 and Level 4 it becomes 5, but with Level 2 it stays 4.
			if(PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level")){
				PlayerPrefs.SetInt("UnlockedLevel" , PlayerPrefs.GetInt("UnlockedLevel") + 1);
			}

			skipDialog.SetActive(true);
			timeTxt.enabled = false;
			earningTxt.enabled = false;
			nextButton.SetActive (true);

		} 

		if (PlayerPrefs.GetString ("GameOver") == "TimeUp") {
			GoogleAnalytics.instance.LogScreen ("TimeUp= " + PlayerPrefs.GetInt ("Level"));
			GetComponent<AudioSource> ().PlayOneShot (gameoverclip);
			earningTxt.text = "0";

			timeTxt.text = "0sec";
			timeUp.SetActive (true);
		
		} 
		
		if (PlayerPrefs.GetString ("GameOver") == "Crash") {
			GoogleAnalytics.instance.LogScreen ("LevelFailed= " + PlayerPrefs.GetInt ("Level"));

			GetComponent<AudioSource> ().PlayOneShot (gameoverclip);
			earningTxt.text = "0";
			timeTxt.text = "0sec";
			crash.SetActive (true);
		} 

		if (PlayerPrefs.GetString ("GameOver") == "LevelComplete") {
			GoogleAnalytics.instance.LogScreen ("LevelComplete= " + PlayerPrefs.GetInt ("Level"));


			// The time, earning and unlock are set only on a first completion, so a replayed
			// earlier level leaves these texts as they already were.
			if(PlayerPrefs.GetInt("UnlockedLevel") == PlayerPrefs.GetInt("Level")){
				timeTxt.text = PlayerPrefs.GetInt ("Time") + "sec";
				earningTxt.text = "100";
				PlayerPrefs.SetInt("UnlockedLevel" , PlayerPrefs.GetInt("UnlockedLevel") + 1);
			}

			GetComponent<AudioSource> ().PlayOneShot (levelCompleteClip);
			if (PlayerPrefs.GetInt("RateUs") == 0)
			{
				// The rating prompt appears only while RateUs is 0 and on levels 3, 6, 9 and 10;
				// level 10 needs its own test because 10 % 3 is 1.
				if (PlayerPrefs.GetInt("Level") % 3 == 0 || PlayerPrefs.GetInt("Level") == 10)
				{
					RateUsDialogue.SetActive(true);
				}
			}
			if (PlayerPrefs.GetInt("Level") < 10) {
				
			levelComplete.SetActive (true);
			nextButton.SetActive (true);
				
			} 
			// Level 10 is the last one, so Next stays hidden; Next() also does nothing past 10.
			if (PlayerPrefs.GetInt ("Level") == 10) {
			levelComplete.SetActive (true);
			nextButton.SetActive (false);
		  }
		}
	}
	
	public void Menu(){
		loading.SetActive (true);
		Application.LoadLevel ("Main Menu");
	}
	
	public void Next(){
		if (PlayerPrefs.GetInt ("Level") < 10) {
			loading.SetActive (true);
			// Level is raised before wait starts, so the coroutine loads the following scene.
			PlayerPrefs.SetInt("Level",PlayerPrefs.GetInt("Level")+1);
			StartCoroutine ("wait");
		}
		
	}
	
	/// <summary>
	/// Level is left as it is, so wait reloads the same level scene.
	/// </summary>
	public void Restart(){
		loading.SetActive (true);
		StartCoroutine ("wait");
	
	}

	public void rateUsDialogueYesBtn()
	{
		// Setting RateUs to 1 stops all later prompts, while the No button leaves it at 0 so the
		// prompt can come back.
		PlayerPrefs.SetInt("RateUs", 1);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.jungleanimalstraintransport");
		RateUsDialogue.SetActive(false);
	}
	public void rateUsDialogueNoBtn()
	{
		RateUsDialogue.SetActive(false);
	}
	
	/// <summary>
	/// Used by both Next and Restart: after two seconds it shows the interstitial and then loads
	/// "Level" plus the stored number, so Level 4 opens "Level4".
	/// </summary>
	IEnumerator wait() {
		yield return new WaitForSeconds (2);
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel ("Level"+PlayerPrefs.GetInt ("Level"));
		AdsHandler.Instance.LoadAd ();
		StopCoroutine ("wait");
	}
}
