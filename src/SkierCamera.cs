/*
 * A chase camera: each frame it moves toward a point height above and distance behind the object
 * named Skier, in that object's own space, and turns to face it using the target's up direction,
 * either smoothed or snapped. It holds still while paused.
 */
using UnityEngine;

public class SkierCamera : MonoBehaviour
{
	private Transform thisTransform;
	private Transform target;

	public float distance = 3.0f;
	public float height = 3.0f;
	public float damping = 5.0f;
	public bool smoothRotation = true;
	public float rotationDamping = 10.0f;

	void Awake ()
	{
		thisTransform = transform;
		target = GameObject.Find ("Skier").transform;
	}

	void Start ()
	{		
		// An event mask of 0 stops this camera from sending mouse events to any layer.
		Camera.main.eventMask = 0;
	}

	void Update ()
	{
		if (GameManager.gameState == Enums.GameState.paused) {
			return;
		}

		Vector3 wantedPosition = target.TransformPoint (0, height, -distance);
		// Moves by Time.deltaTime times damping of the remaining gap each frame; e.g. 5 at 0.02 s
		// covers 10%.
		thisTransform.position = Vector3.Lerp (thisTransform.position, wantedPosition, Time.deltaTime * damping);

		if (smoothRotation) {
			Quaternion wantedRotation = Quaternion.LookRotation (target.position - thisTransform.position, target.up);
			thisTransform.rotation = Quaternion.Slerp (thisTransform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
		
		} else {
			thisTransform.LookAt (target, target.up);
		}
	}
}
