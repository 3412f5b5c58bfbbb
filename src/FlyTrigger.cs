/*
 * Tracks whether the skier is airborne from contact with the road. Enter and Stay clear the flag
 * and Exit sets it. Because Stay reasserts contact every physics step, an Exit from one road piece
 * is undone while the skier still touches another.
 */
using UnityEngine;

public class FlyTrigger : MonoBehaviour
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
		if (collider.CompareTag ("Road"))
			skier.isFly = false;
	}
	void OnTriggerStay (Collider collider)
	{
		if (collider.CompareTag ("Road"))
			skier.isFly = false;
	}
	void OnTriggerExit (Collider collider)
	{
		if (collider.CompareTag ("Road"))
			skier.isFly = true;
	}
	#endregion
}
