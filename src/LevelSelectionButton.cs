using UnityEngine;

public class LevelSelectionButton : MonoBehaviour {

	public GameObject maincamera;
	LevelSelection levelSelectionObj;
	// Use this for initialization

	void Start () {

		levelSelectionObj = maincamera.GetComponent<LevelSelection>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	

	
	/// <summary>
	/// The button's GameObject name is used as the level name, so it must end in the level number.
	/// </summary>
	public void GetName()
	{
		levelSelectionObj.LoadLevel (gameObject.name);
	}

	
}
