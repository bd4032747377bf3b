/*
 * Runs the main menu. Awake loads an interstitial, and every Start logs the screen, sets "check"
 * to 0, "Vehicle" to 1 and "start" to 1. Play shows the loading panel and starts wait, which
 * pauses two seconds, shows the interstitial and opens Level Selection. Holding Escape opens the
 * exit dialog, whose yes button quits. Other buttons open store or social pages, or an email
 * activity through an Android Java bridge.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public GameObject loading;
	
	public GameObject playButton;
	public GameObject moreappsButton;
	public GameObject exitDialog;
	public GameObject exitDialogYesButton;
	public GameObject exitDialogNoButton;
	
	RaycastHit hit;
	Ray myRay;
	
	void Awake(){
		
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}
	
	// Use this for initialization
	void Start () {

		GoogleAnalytics.instance.LogScreen ("Main Menu");
		PlayerPrefs.SetInt ("check", 0);
		PlayerPrefs.SetInt ("Vehicle", 1);
		// The check only ever leads to "start" being 1, the same result as setting it outright.
		if (PlayerPrefs.GetInt ("start") != 1) {
				
			PlayerPrefs.SetInt ("start", 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	
		// GetKey is true on every frame the key is held, so the dialog is activated again each
		// frame until release.
		if (Input.GetKey (KeyCode.Escape)) {
			exitDialog.SetActive(true);
		}

		
	}

	public void SendFeedbackMail()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.oas.emailcompose.EmailActivity");
		AndroidJavaObject jo =jc.CallStatic<AndroidJavaObject>("instance");
		jo.Call("sendEmail","Garbage Truck Simulator","com.example.garbagetrucksimulator"," 1, 1.0 ","admin@studio.example");
	}

	public void Play () {
		loading.SetActive (true);
		
		StartCoroutine ("wait");
	}
	

	public void MoreApps () {

		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
	}

	public void FaceBook () {
		
		Application.OpenURL ("https://www.facebook.com/examplestudio");
	}
	public void exitYesButton()
	{
		if( Application.platform == RuntimePlatform.Android ){

			Application.Quit();

		}else{
			Application.Quit();
		}
	}
	public void exitNoButton()
	{
		exitDialog.SetActive(false);
	}

	IEnumerator wait() {
		
		
		yield return new WaitForSeconds (2);
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel ("Level Selection");
		AdsHandler.Instance.LoadAd ();
		StopCoroutine ("wait");
		
	}
}
