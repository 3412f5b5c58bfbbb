// Stand-in for the NGUI user interface kit: widgets, labels, sprites, textures, buttons, and the
// slider, toggle and popup list whose onChange delegates run when their value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
}

public class UIButton : MonoBehaviour
{
}

public class EventDelegate
{
	public delegate void Callback ();
	readonly Callback callback;

	EventDelegate (Callback callback) { this.callback = callback; }

	public static void Add (List<EventDelegate> list, Callback callback) { list.Add (new EventDelegate (callback)); }

	internal static void Execute (List<EventDelegate> list)
	{
		foreach (var d in list.ToArray ())
			d.callback ();
	}
}

public class UISlider : MonoBehaviour
{
	float current;
	public List<EventDelegate> onChange = new List<EventDelegate> ();

	public float value {
		get { return current; }
		set {
			value = Mathf.Clamp01 (value);
			if (current == value)
				return;
			current = value;
			EventDelegate.Execute (onChange);
		}
	}
}

public class UIToggle : MonoBehaviour
{
	bool current;
	public List<EventDelegate> onChange = new List<EventDelegate> ();

	public bool value {
		get { return current; }
		set {
			if (current == value)
				return;
			current = value;
			EventDelegate.Execute (onChange);
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	string current;
	public List<string> items = new List<string> ();
	public List<EventDelegate> onChange = new List<EventDelegate> ();

	public string value {
		get { return current; }
		set {
			if (current == value)
				return;
			current = value;
			EventDelegate.Execute (onChange);
		}
	}
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state) { go.SetActive (state); }
}
