/*
 * Counts the gates the skier passes in slalom mode. Each player contact adds one to the skier's
 * flag counter, which the finish check reads, and shows a 10-point bonus; other modes ignore
 * flags.
 */
using UnityEngine;
using static Enums;

public class FlagTrigger : MonoBehaviour
{
	#region VARIABLES
	Skier skier;
	#endregion
	#region CONSTRUCTORS

	#endregion
    #region OVERRIDES

	#endregion
	#region METHODS
	void Awake ()
	{
		skier = GameObject.Find ("Skier").GetComponent<Skier> ();
	}

	void OnTriggerEnter (Collider collider)
	{
        if (GameManager.gameModeType != GameMode.slalom)
            return;
		if (collider.CompareTag ("Player")) {
			skier.flagCounter++;
			skier.ShowBonus (10);
		}
	}
	#endregion
}
