/*
 * Loads the scene named in GameManager.scene asynchronously and draws a progress bar over a
 * background while it loads. Start launches the load coroutine, and OnGUI draws nothing until that
 * coroutine has created the load operation.
 */
using UnityEngine;
using System.Collections;

public class LoadingScreen:MonoBehaviour
{
	#region STATIC VARIABLES
	AsyncOperation async;
	string scene;
	public Texture2D loadingbarBackground;
	public Texture2D loadingbar;
	public Texture2D loadingColor;
	#endregion
	#region VARIABLES
	Texture2D emptyProgressBar, fullProgressBar;
	#endregion
	#region CONSTRUCTORS
	#endregion
    #region OVERRIDES
    void Awake()
    {
        // The name is read in Awake, so GameManager.scene must be set before this component is
        // created.
        scene = GameManager.scene;
        emptyProgressBar = new Texture2D(1, 1);
        emptyProgressBar.SetPixel(0, 0, Color.gray);
        emptyProgressBar.Apply();

        fullProgressBar = new Texture2D(1, 1);
        fullProgressBar.SetPixel(0, 0, Color.red);
        fullProgressBar.Apply();
    }
	void Start ()
	{
		StartCoroutine (DisplayLoadingScreen (scene));
	}
	IEnumerator DisplayLoadingScreen (string scene)
	{
		async = Application.LoadLevelAsync (scene);
		             
		while (!async.isDone) {
			yield return null;
		}
	}
	void OnGUI ()
	{
		if (async == null)
			return;
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), loadingbarBackground, ScaleMode.StretchToFill);
		// The frame is 402x102 and starts 202 px above the bottom edge. The fill sits 2 px inside
		// it, and its width is 400 times the progress, e.g. 200 px at 0.5.
		GUI.DrawTexture (new Rect (Screen.width / 2f - 202, Screen.height - 202, 402, 102), loadingbar);
		GUI.DrawTexture (new Rect (Screen.width / 2f - 200, Screen.height - 200, 400 * async.progress, 100), loadingColor);
		GameManager.AutoResize ();
	}
	#endregion
	#region METHODS
	#endregion
}
