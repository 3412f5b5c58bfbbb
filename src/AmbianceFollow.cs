/*
 * Keeps this object at x = 0, 300 units above the Skier and at the same z. It runs in LateUpdate
 * so it reads the skier's position after that frame's movement. A GameObject named "Skier" must
 * exist when Awake runs.
 */
using UnityEngine;

public class AmbianceFollow : MonoBehaviour {

	Transform thisTransform;
	
	Transform player;
	
	void Awake (){
		thisTransform = transform;
		player = GameObject.Find("Skier").transform;
		
	}

	// Update is called once per frame
	void LateUpdate () {
		thisTransform.position = new Vector3(0, player.position.y + 300, player.position.z);
	}
}
