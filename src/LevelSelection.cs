/*
 * Runs the level-selection screen. Start makes sure "UnlockedLevel" is at least 1, hides the first
 * child of each unlocked button and resets "Level" to 1. A level is chosen either by a raycast
 * mouse click in Update or by LoadLevel with a button name. Both paths store "Level" and call
 * nextButtonFunction, which loads the scene only if the level is unlocked, through the same
 * two-second wait and interstitial. The skip dialog unlocks one more level, up to 10.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour {
	
	
	public GameObject[] Levels;

	public Button[] levelButton;

	public GameObject backButton;

	public  GameObject loading;

	public GameObject skipLevelDialog;

	public int pageNo;

	public int levelNum=1;
	
	RaycastHit hit;
	Ray myRay;

	int unlockLevelNum;
	public bool adColonyAdShow=false;
	
	void Awake()
	{
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}
	void Start () {
		GoogleAnalytics.instance.LogScreen ("Level Selection");
		// GetInt returns 0 when the key is absent, so a first run starts with level 1 unlocked.
		if (PlayerPrefs.GetInt ("UnlockedLevel") == 0) {
						PlayerPrefs.SetInt ("UnlockedLevel" , 1);
						unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
				} else {

			unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");
				}

		pageNo = 1;
		levelNum = 1;
		unlockLevels (unlockLevelNum);
		setLevelDefault ();
	}
	
	// Update is called once per frame
	void Update () {
		myRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		// A choice counts only when the mouse button is released while the pointer is over some
		// collider; colliders that are not buttons are ignored.
		if(Physics.Raycast(myRay,out hit))
		{
			if(Input.GetMouseButtonUp(0))
			{
				buttonUpFunction(hit);
			}
		}
	}
	public void SkipFunction(){

		

		skipLevelDialog.SetActive (true);

	}

	public void skipyes()
	{
		// Unlocking stops at 10; at that cap the dialog stays open and no ad is shown.
		if (PlayerPrefs.GetInt ("UnlockedLevel") < 10) {

			PlayerPrefs.SetInt ("UnlockedLevel", PlayerPrefs.GetInt ("UnlockedLevel") + 1);
			UnityAdsHelper.ShowAd ();

			unlockLevelNum = PlayerPrefs.GetInt ("UnlockedLevel");

				unlockLevels (unlockLevelNum);

				skipLevelDialog.SetActive (false);
			
		}
	}
	public void skipNo()
	{
		skipLevelDialog.SetActive (false);
	}
	
	void buttonUpFunction(RaycastHit mhit)
	{
		for (int i =0; i<levelButton.Length;i++) {
			if(mhit.collider.gameObject == levelButton[i].gameObject)
				{
					// setLevelDefault writes Level 1 first, and the clicked value then replaces
					// it; button index i maps to level i + 1.
					setLevelDefault();
					 levelNum=i+1;
					 Debug.Log ("Level Number "+ levelNum+" is Clicked ");
					PlayerPrefs.SetInt ("Level",levelNum);
					nextButtonFunction();

				} 

			}

		if (mhit.collider.gameObject == backButton.gameObject ) {
						Application.LoadLevel ("Main Menu");
				}
		}
	void nextButtonFunction()
	{
		Debug.Log ("unlocked Level No = " + unlockLevelNum+" LevelNum = "+levelNum);
				// A locked level is ignored without feedback, and the loading panel is not shown.
				if (unlockLevelNum >= levelNum) {

			loading.SetActive (true);
			StartCoroutine ("wait");
				
				} else {
				}
		}

	void unlockLevels(int num)
	{
		// The bound on the array length means a num larger than the button count stops at the last
		// button.
		for (int i = 0; i < num && i < levelButton.Length; i++) {
			levelButton[i].transform.GetChild(0).gameObject.SetActive(false);	
		}
	}

	void setLevelDefault()
	{

		PlayerPrefs.SetInt ("Level", 1);
		for (int i =0; i<levelButton.Length;i++) {
			levelButton[i].transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		}
	}

	public void LoadLevel(string levelName)
	{

		setLevelDefault ();

		Debug.Log ("Level name" + levelName);
		string levelDigits;

		
		// Names longer than six characters use their last two characters and shorter names their
		// last one, so "Level10" gives 10 and "Level3" gives 3. int.Parse throws if those
		// characters are not digits.
		if (levelName.Length >6) {
			
			levelDigits = string.Empty + levelName [levelName.Length-2] + levelName [levelName.Length-1];
		} else {
			
			levelDigits = string.Empty + levelName [levelName.Length-1];
		}
		
		levelNum = int.Parse(levelDigits);
		Debug.Log ("Level Number "+ levelNum+" is Clicked ");
		PlayerPrefs.SetInt ("Level", levelNum);
		nextButtonFunction ();

	}
	public void OkButtonClick()
	{
	}
	
	public void BackButton()
	{
		Application.LoadLevel ("Main Menu");
	}
	
	IEnumerator wait() {
		
		yield return new WaitForSeconds (2);
		AdmobAd.Instance ().ShowInterstitialAd ();
		// Uses the levelNum field instead of reading the preference again.
		Application.LoadLevel ("Level"+levelNum);
		AdsHandler.Instance.LoadAd ();
		StopCoroutine ("wait");
		
	}
}
