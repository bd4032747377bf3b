/*
 * Runs the in-level HUD. It counts down the level time and turns throttle slider and hand-brake
 * input into a speed stored in the "speed" preference, moving the engine audio pitch along with
 * it. Awake sets the countdown from the "Level" preference. Update loads Game Over with "TimeUp"
 * when the time runs out and writes the remaining seconds to "Time". Pause freezes time scale and
 * the countdown, and Resume, Home and Restart set time scale back to 1. It also cycles five camera
 * presets, toggles global volume, rate-limits the horn and offers a skip to Game Over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HudCamera : MonoBehaviour {

	public Slider throttle;
	/// <summary>
	/// Set by OnThrottleUp and never cleared here, so after the first throttle release the slider
	/// keeps steering speed every frame.
	/// </summary>
	private bool IsThrottleTouched=false;

	private float throttlevalue;

	public GameObject Engine;

	private bool handBrakePressed = false;

	/// <summary>
	/// False for 8 seconds after each honk.
	/// </summary>
	private bool hornReady = true;

	public GameObject horn;
	public GameObject pauseMenu;
	public GameObject loading;
	public Text speed;
	public Text time;
	public Button brake;
	public Sprite pressedBrake;
	public GameObject[] Animals;
	/// <summary>
	/// Next preset that camera() applies; it runs 1 to 5 and then wraps back to 1.
	/// </summary>
	private int cameraPosition = 1;
	
	/// <summary>
	/// Last speed read back from the preference; Update compares the slider value with it to choose
	/// between speeding up and slowing down.
	/// </summary>
	private float currentSpeedValue=1;
	
	/// <summary>
	/// Remaining seconds, kept as a float so Time.deltaTime can be taken from it; it is 0 until
	/// SetTiming runs.
	/// </summary>
	private float mytime = 0;
	public GameObject mainCamera;
	
	[HideInInspector]
	public SmoothFollowCSharp cameraScript;
	
	public GameObject target;
	
	private bool isPause = false;
	
	private int gameTime;


	public GameObject volumeOn;
	public GameObject volumeOff;

	public GameObject transparentScreen;
	
	public GameObject skipDialogue;






	/* Skip Function */
	public void skip(){
	
		skipDialogue.SetActive (true);
	}
	
	/// <summary>
	/// Records "Skip" so that GameOver unlocks the next level and shows its skip panel.
	/// </summary>
	public void skipYes(){
		UnityAdsHelper.ShowAd ();
		PlayerPrefs.SetString ("GameOver", "Skip");
		Application.LoadLevel ("Game Over");
	}
	
	public void skipNo(){
		skipDialogue.SetActive (false);
	}

		







	void Awake(){
		
		AdmobAd.Instance ().LoadInterstitialAd (true);
		// SetTiming has to run before the first Update, or mytime would still be 0 and the time-up
		// check would end the level at once.
		SetTiming ();
	
	}
	
	// Use this for initialization
	void Start () {
		
		// Only the exact values 0 and 1 pick an icon; any other volume changes neither icon.
		if (AudioListener.volume == 0) {
			volumeOn.SetActive(false);
			volumeOff.SetActive(true);
		}
		
		
		if (AudioListener.volume == 1) {
			volumeOn.SetActive(true);
			volumeOff.SetActive(false);
		}

		
		

		cameraScript = mainCamera.GetComponent<SmoothFollowCSharp> ();
		
	}
	
	// Update is called once per frame
	void Update () {

		throttlevalue = throttle.value;

		speed.text = (int)PlayerPrefs.GetFloat("speed") + " mph";

		time.text = (int)mytime + " sec";
		// The cast truncates, so 0.7 seconds counts as 0 and the level ends once less than one
		// second is left; this check runs even while paused.
		if ((int)mytime <= 0) {
			PlayerPrefs.SetString("GameOver" , "TimeUp");
			Application.LoadLevel ("Game Over");
		}
		
		if (!isPause) {
			mytime -= Time.deltaTime;
			// Speed moves 0.01 per frame toward the slider value, so the rate depends on frame
			// rate: from 3 to a slider at 5 takes about 200 frames. When the two are equal the
			// first branch wins, so the speed keeps stepping up and down around the target.
			if(IsThrottleTouched==true)
			    {
				if(throttlevalue>=currentSpeedValue)
				{
					PlayerPrefs.SetFloat("speed",PlayerPrefs.GetFloat("speed")+0.01f);
					currentSpeedValue = PlayerPrefs.GetFloat("speed");
					Engine.GetComponent<AudioSource>().pitch = Engine.GetComponent<AudioSource>().pitch + 0.0005f;
				}
				else if(throttlevalue <= currentSpeedValue)
				{
					PlayerPrefs.SetFloat("speed",PlayerPrefs.GetFloat("speed")-0.01f);
					currentSpeedValue = PlayerPrefs.GetFloat("speed");
					Engine.GetComponent<AudioSource>().pitch = Engine.GetComponent<AudioSource>().pitch - 0.0005f;
				}
				    }
			
			

			// While speed is positive the brake zeroes the slider, shows the pressed sprite and
			// takes 0.06 per frame. With the throttle active the slider branch takes another 0.01,
			// making 0.07. Once speed is no longer positive the brake releases itself.
			if(handBrakePressed)
			{
				if(PlayerPrefs.GetFloat("speed")>0f)
				{
					throttle.value = 0;
				brake.image.overrideSprite = pressedBrake;
				PlayerPrefs.SetFloat("speed",PlayerPrefs.GetFloat("speed")-0.06f);
				currentSpeedValue = PlayerPrefs.GetFloat("speed");
				Engine.GetComponent<AudioSource>().pitch = Engine.GetComponent<AudioSource>().pitch - 0.0015f;
				}
				else
				{
					handBrakePressed = false;
					brake.image.overrideSprite = null;
				}
			}
		}
		
		// Written every frame, paused or not, so GameOver reads the last remaining whole seconds.
		PlayerPrefs.SetInt ("Time",(int)mytime);

	}
	public void OnThrottleUp()
	{
		IsThrottleTouched = true;
	}
	public void HandBreak()
	{
		handBrakePressed = true;
	}

	public void Horn()
	{
		// hornReady stays false until Delay resets it 8 seconds later; WaitForSeconds uses scaled
		// time, so the wait is held while paused.
		if (hornReady) {
			horn.GetComponent<AudioSource> ().Play ();
			hornReady = false;
			StartCoroutine("Delay");
		}
	}
	
	public void Pause(){
		
		// Update still runs at time scale 0, so isPause is what stops the countdown and the speed
		// changes.
		Time.timeScale = 0;
		isPause = true;
		transparentScreen.SetActive (true);
		pauseMenu.SetActive (true);
	}
	
	public void Home(){
		Time.timeScale = 1;
		loading.SetActive (true);
		Application.LoadLevel ("Main Menu");
	}
	
	public void Restart(){
		// Time scale must be back at 1 before wait starts, because its WaitForSeconds would never
		// finish at scale 0.
		Time.timeScale = 1;
		
		loading.SetActive (true);
		StartCoroutine ("wait");
	}
	
	public void Resume(){
		Time.timeScale = 1;
		isPause = false;
		transparentScreen.SetActive (false);
		pauseMenu.SetActive (false);
	}
	
	public void camera(){
		
		// Each press sets the target's local yaw and the follow distance and height, then moves to
		// the next preset. The first press gives yaw 0, distance 20 and height 5, and case 5
		// returns the counter to 1.
		switch (cameraPosition) {
		case 1:
			target.transform.localRotation = Quaternion.Euler (0,0,0);
			cameraScript.distance = 20;
			cameraScript.height = 5;
			cameraPosition ++;
			break;
		case 2:
			target.transform.localRotation = Quaternion.Euler (0,20,0);
			cameraScript.distance = 15;
			cameraScript.height = 1;
			cameraPosition ++;
			break;
		case 3:
			target.transform.localRotation = Quaternion.Euler (0,330,0);
			cameraScript.distance = 20;
			cameraScript.height = 2;
			cameraPosition ++;
			break;
		case 4:
			target.transform.localRotation = Quaternion.Euler (0,30,0);
			cameraScript.distance = 6;
			cameraScript.height = 0.5f;
			cameraPosition ++;
			break;
		case 5:
			target.transform.localRotation = Quaternion.Euler (0,0,0);
			cameraScript.distance = 1;
			cameraScript.height = 0;
			cameraPosition =1;
			break;
		
		}
	}
	
	public void SoundOn(){
		
		// SoundOn mutes all audio and shows the volumeOff object; SoundOff below sets volume back
		// to 1.
		AudioListener.volume = 0;
		
		volumeOn.SetActive (false);
		volumeOff.SetActive (true);
		
	}
	
	public void SoundOff(){
		
		AudioListener.volume = 1;
		volumeOn.SetActive (true);
		volumeOff.SetActive (false);
		
	}
	
	
	public void SetTiming(){
		
		// Levels 1 to 7 get 500 seconds and 8 to 10 get 700; any other value leaves mytime at 0.
		switch (PlayerPrefs.GetInt ("Level")) {
		
		case 1:
			mytime = 500;
			print("loaded");
			break;
		case 2:
			mytime = 500;
			break;
		case 3:
			mytime = 500;
			break;
		case 4:
			mytime = 500;
			break;
		case 5:
			mytime = 500;
			break;

		case 6:
			mytime = 500;
			break;
		case 7:
			mytime = 500;
			break;
		case 8:
			mytime = 700;
			break;
		case 9:
			mytime = 700;
			break;
		case 10:
			mytime = 700;
			break;
		 default:
			break;
		
		}
		
	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds (8);
		hornReady = true;
	}
	
	/// <summary>
	/// Reloads the scene that is currently loaded, after the two-second wait and the interstitial.
	/// </summary>
	IEnumerator wait() {
		yield return new WaitForSeconds (2);
		AdmobAd.Instance ().ShowInterstitialAd ();
		Application.LoadLevel (Application.loadedLevel);
		AdsHandler.Instance.LoadAd ();
		StopCoroutine ("wait");
	}
	
}
