/*
 * Ends the game when an object tagged Player enters this trigger: it plays the death sound and
 * then calls the skier's GameOver. A GameObject named "Skier" carrying both components must exist
 * at Awake.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour {

	Skier skier;
	SoundController soundController;
	
	void Awake (){
		 skier = (Skier)GameObject.Find("Skier").GetComponent("Skier");
		 soundController = (SoundController)GameObject.Find("Skier").GetComponent("SoundController");
	}

	void OnTriggerEnter (Collider collider){

		if (collider.CompareTag("Player")){
			soundController.ApplyDeadSound();
			skier.GameOver();
		}
		
	}

}
