/*
 * Shows its object on only the first four enables, counted in PlayerPrefs, and removes it three
 * seconds after it starts.
 */
using UnityEngine;

public class TiltTutorial : MonoBehaviour {
	void OnEnable ()
	{
		if (PlayerPrefs.GetInt("TiltPlayTimes", 0) < 4)
		{
			PlayerPrefs.SetInt("TiltPlayTimes", PlayerPrefs.GetInt("TiltPlayTimes", 0) + 1);
		}
		else {
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		Destroy(gameObject, 3.0f);
	}
}
