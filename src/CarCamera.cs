/*
 * Moves the camera along z behind the skier. The following distance and the pitch both depend on
 * the skier's speed. At startup it shows a 3-2-1-GO countdown and then switches the game into play
 * state.
 */
using UnityEngine;
using System.Collections;

public class CarCamera : MonoBehaviour {

	// The target we are following
	public  Transform  targetTransform;
	Transform  thisTransform;
	Skier skier;
	SoundController soundController;
	public float speed;
	public float defaultAngle;
	public float angleSmooth;
	public float distanceSmooth;
	
	public float minCameraDistance;
	public float maxCameraDistance;
	public float distanceDifference;
	public float distanceRate;

	public float angleDifference;
	public float angleRate;
	public float minAngle;
	public float maxAngle;

	GameObject steeringWheel;

	UILabel lblStart; 

	public UITexture mobileTiltTutorialSprite;
	public UILabel lblMobileTiltTutorialSprite;

	GameObject skyBox;
	
	bool isStarting = true;

	void Awake (){
		thisTransform = transform;

        // Turns off the OnGUI layout pass for this behaviour.
        base.useGUILayout = false;
		// targetTransform must already be assigned in the inspector, because Awake reads the Skier
		// and SoundController from it.
		skier = (Skier)targetTransform.GetComponent("Skier");
		soundController = (SoundController)targetTransform.gameObject.GetComponent("SoundController");
		
		lblStart = (UILabel)GameObject.Find("lblStart").GetComponent(typeof(UILabel));
		lblStart.text = string.Empty;
		
		
		isStarting = true;
	}
	
	// Use this for initialization
	void Start () {

        // With an event mask of 0, the main camera sends no mouse events to objects.
        Camera.main.eventMask = 0;

		StartCoroutine(StartGame());
	}
	
	// Update is called once per frame
	void Update () {

		// While the game is paused the camera is frozen.
		if(GameManager.gameState == Enums.GameState.paused)	return;
		
		Vector3 thisPosition;

		float skierSpeed = skier.speed;

		// First the camera advances in z in proportion to the skier's speed, scaled by speed.
		float positionZ = thisTransform.position.z + skierSpeed * Time.deltaTime * speed;

		thisPosition = thisTransform.position;
		thisPosition.z = positionZ;
		thisTransform.position = thisPosition;

		float targetDistance = targetTransform.position.z - thisTransform.position.z;
		// The desired gap grows linearly with skier speed and is clamped. For example, with min
		// 10, difference 20, rate 5 and speed 40, the gap is 10 + (40 − 20) / 5 = 14.
		float cameraDistance = Mathf.Clamp(minCameraDistance + (skierSpeed - distanceDifference) / distanceRate, minCameraDistance, maxCameraDistance);
		// Closes only part of the gap between the actual and desired distance each frame; a larger
		// distanceSmooth makes the camera catch up faster.
		float endPositionZ = thisTransform.position.z + (targetDistance - cameraDistance) * Time.deltaTime * distanceSmooth;

		thisPosition = thisTransform.position;
		thisPosition.z = endPositionZ;

		thisTransform.position = thisPosition;
		
		// The pitch drops as speed rises. For example, with default 30, difference 20, rate 4 and
		// speed 40, the pitch is 30 − 5 = 25, then clamped to the range.
		float cameraAngle = Mathf.Clamp(defaultAngle - (skierSpeed - angleDifference) / angleRate, minAngle, maxAngle);
		Quaternion endCameraRotation = Quaternion.Euler(cameraAngle, 0.0f, 0.0f);
		
		thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, endCameraRotation, Time.deltaTime * angleSmooth);
	}

	IEnumerator StartGame (){
		// The flag makes the countdown run only once per component.
		if(isStarting){
			isStarting = false;

			if (lblStart){
				lblStart.text = "3";
				// Each digit shows for 0.4 s. The GO loop that follows blinks over 6 steps of 0.4
				// s, so the whole countdown takes about 3.6 s.
				yield return new WaitForSeconds(0.4f);
				lblStart.text = "2";
				yield return new WaitForSeconds(0.4f);
				lblStart.text = "1";
				yield return new WaitForSeconds(0.4f);
				
				soundController.StartSound();
				
				lblStart.text = "GO!";
				
				
				
				int i = 0;
				while (i < 6) {
					if(i % 2 == 0){
						lblStart.text = "GO!";
					}else{
						lblStart.text = string.Empty;
					}
					yield return new WaitForSeconds(0.4f);
					i++;
				}
				
				NGUITools.SetActive(lblStart.gameObject, false);
				
			}
			
			// Play starts only after the countdown, or immediately if no label was found.
			GameManager.gameState = Enums.GameState.play;
			
			// The tilt tutorial appears only on mobile when tilt control is selected.
			if(Application.isMobilePlatform && GameManager.gameControllerMode == Enums.ControllerMode.Tilt){
				NGUITools.SetActive(mobileTiltTutorialSprite.gameObject, true);
			}

		}
		yield return null;
	}
	
}
