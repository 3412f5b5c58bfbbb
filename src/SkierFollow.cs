/*
 * Keeps this object 8 units above and 15 units further along world z than the object named Skier,
 * ignoring its rotation. It runs in LateUpdate, after the skier has moved, and stops on game over
 * or pause.
 */
using UnityEngine;

public class SkierFollow : MonoBehaviour
{
	private Transform thisTransform;
	private Transform target;

	private float relativePosition;

	void Awake ()
	{
		thisTransform = transform;
		target = GameObject.Find ("Skier").transform;
	}

	void LateUpdate ()
	{
		if (!thisTransform || !target || GameManager.gameState == Enums.GameState.gameOver || GameManager.gameState == Enums.GameState.paused) {
			return;
		}

		Vector3 position;
		position.x = target.position.x;
		position.y = target.position.y + 8f;
		position.z = target.transform.position.z + 15f;
		thisTransform.position = position;
	}
}
