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

/// <summary>The value of a slider, toggle or popup list, whose onChange delegates run when it changes.</summary>
public abstract class UIValueControl<T> : MonoBehaviour
{
	T current;
	public List<EventDelegate> onChange = new List<EventDelegate> ();

	public T value {
		get { return current; }
		set {
			value = Limit (value);
			if (EqualityComparer<T>.Default.Equals (current, value))
				return;
			current = value;
			EventDelegate.Execute (onChange);
		}
	}

	protected virtual T Limit (T value) { return value; }
}

public class UISlider : UIValueControl<float>
{
	protected override float Limit (float value) { return Mathf.Clamp01 (value); }
}

public class UIToggle : UIValueControl<bool>
{
}

public class UIPopupList : UIValueControl<string>
{
	public List<string> items = new List<string> ();
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state) { go.SetActive (state); }
}
