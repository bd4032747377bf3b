// Stand-in for the Unity engine's UI: texts, images, sliders and buttons (a button runs the click the scene wired).
using System;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite overrideSprite;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Button : Behaviour {
		public Action onClick;
		public Image image => GetComponent<Image>();
	}
}
