/*
 * Scales positions from an 800 by 480 reference layout to the current screen, so getX(400) on a
 * 1600-pixel-wide screen gives 800.
 */
using UnityEngine;

public class Utils  {

	public static float getX (float valX) {

		float u = valX / 800 * 100;

		return u / 100 * Screen.width;
	}
		
	public static float getY (float valY) {

		float u = valY / 480 * 100;

		return u / 100 * Screen.height;
	}


	public  bool isBackKeyPressed() {
			return Input.GetKeyDown(KeyCode.Escape);
		}
	
}
