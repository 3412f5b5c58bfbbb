/*
 * Handles the skier reaching the finish. In slalom mode it checks the flag count and either
 * advances the level or ends the game; every other mode always advances. Advancing raises the
 * speed limit and resets the flag counter that FlagTrigger increments. In slalom it also saves the
 * new level to player prefs and flashes a level banner.
 */
using UnityEngine;
using System.Collections;
using static Enums;

public class FinishTrigger : MonoBehaviour
{
	#region VARIABLES
	Skier skier;
	SoundController soundController;
	UILabel lblLevel;
	UILabel lblFinish;
	#endregion
	#region CONSTRUCTORS

	#endregion
    #region OVERRIDES

	#endregion
	#region METHODS
	void Awake ()
	{
		skier = GameObject.Find ("Skier").GetComponent<Skier> ();
		soundController = GameObject.Find ("Skier").GetComponent<SoundController> ();
		// lblLevel is looked up only in slalom mode, and NextLevel, its only user here, is also
		// started only in slalom.
		if (GameManager.gameModeType == GameMode.slalom)
			lblLevel = (UILabel)GameObject.Find ("lblLevel").GetComponent (typeof(UILabel));
		lblFinish = (UILabel)GameObject.Find ("lblFinish").GetComponent (typeof(UILabel));
		NGUITools.SetActive (lblFinish.gameObject, false);
	}
	void OnTriggerEnter (Collider collider)
	{
		if (collider.CompareTag ("Player")) {
			// && binds before ||, so level 1 passes with 15 flags and any level passes with 25;
			// for example, level 2 with 20 flags fails.
			bool isLevelPassed = ((GameManager.level == 1) && (skier.flagCounter >= 15) || (skier.flagCounter >= 25));
			if (GameManager.gameModeType != GameMode.slalom)
				isLevelPassed = true;
			if (isLevelPassed) {
				GameManager.level++;
				GameManager.maxFlag = 25;
				skier.flagCounter = 0;
				skier.timeLeft = GameManager.timeLeft;
				// This uses the level after the increment. With a maxDefault of 50, reaching level
				// 3 gives 65, and level 4 hits the cap of 70, which also awards 50 points below.
				skier.maxSpeed = Mathf.Clamp (skier.maxDefault + (GameManager.level * 5f), skier.maxDefault, 70);
                if(skier.maxSpeed >= 70)
                {
                    skier.score += 50;
                }
				soundController.ApplyWoohooSound ();
				if (GameManager.gameModeType == GameMode.slalom) {
					PlayerPrefs.SetInt ("GameLevel", GameManager.level);
					StartCoroutine (NextLevel ());
				}
			} else {
				skier.GameOver ();
			}
		}
	}
	IEnumerator NextLevel ()
	{
		lblLevel.text = "Level " + GameManager.level;
        string finishText = ((skier.maxSpeed < 70) ? "+5 Speed" : "+50 Bonus");
		lblFinish.text = finishText;
		NGUITools.SetActive (lblLevel.gameObject, true);
		NGUITools.SetActive (lblFinish.gameObject, true);
		// Eight steps of 0.4 s blink the finish text for 3.2 s, showing it on even steps and
		// blanking it on odd ones.
		for (int i = 0; i <= 7; i++) {
			lblFinish.text = (i % 2 == 0) ? finishText : string.Empty;
			yield return new WaitForSeconds (0.4f);
		}
		NGUITools.SetActive (lblLevel.gameObject, false);
		NGUITools.SetActive (lblFinish.gameObject, false);
		yield return null;
	}
	#endregion
}
