/*
 * Runs the player's skier for one race. Awake finds the child objects and scene UI and sets the
 * level-based caps. Start hides the controls that don't fit the controller mode and launches the
 * countdown, which switches GameManager.gameState to play. During play, FixedUpdate reads touches
 * into the gas, brake, left and right flags and refreshes animations, speed, score and flags.
 * Update turns those flags or keyboard axes into a target speed and then sets the WheelCollider's
 * motor, brake and steering and the snow particles. GameOver, which the slalom timer calls, makes
 * FixedUpdate stop the body and show the game-over panel; the public handlers serve the pause,
 * resume, restart, menu, share and rate buttons.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;
using UnityEngine;

public class Skier : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the skier that woke last, so other scripts can reach it without a lookup.
	/// </summary>
	public static Skier instance;

	//references
	private Transform thisTransform;
	public Rigidbody thisRigidbody;
	private Transform skierBody;

	private SoundController soundController;
	private Animation animation;
	private bool isMobilePlatform;

	/// <summary>
	/// Target speed, kept between minSpeed and maxSpeed by Update; it feeds motorTorque and picks
	/// animations, while the body's real speed is read from thisRigidbody.
	/// </summary>
	public float speed;
	private float oldSpeed;
	public float minSpeed;
	/// <summary>
	/// Base cap; Awake overwrites maxSpeed from this value and the level.
	/// </summary>
	public float maxDefault;
	public float maxSpeed;
	public float brakeFactor;
	private float moveVertical;
	private float moveHorizontal;
	private bool isGas;
	private bool isBrake;
	private bool isLeft;
	private bool isRight;

	public float handling;
	public float braking;
	public float horizontalSensitivity;
	public float speedRatio;
	private float handlingRate;
	public float handlingDefault;
	public float handlingRatio;
	public float accelerationRate;
	/// <summary>
	/// Set in Start as maxSpeed squared over accelerationRate, which relies on Awake having set
	/// maxSpeed first; e.g. cap 40 and rate 80 give 20.
	/// </summary>
	private float acceleration;
	public LayerMask groundLayerMask;
	public float lateralCoefficient;
	public float lateralAngleRate;
	public float turnCoefficient;
	public float turnAngleRate;
	public float forwardRotationRate;
	public float defaultForwardRotation;
	public float lateralSensitivity;

	public float speedRate;
	private ParticleEmitter particleEmitter;
	public float turnProgression;
	private WheelCollider wheel;
	WheelHit outHit = new WheelHit();
	private bool grounded;

	private UILabel lblSpeed;
	private UILabel lblTime;
	private UILabel lblScore;
	private UILabel lblFlag;
	private UILabel lblGameOverScore;
	private UISprite btnGasTilt;
	private UISprite btnBrakeTilt;
	private UITexture btnManualLeft;
	private UITexture btnManualRight;
	private UISprite btnBrakeManual;
	private UISprite btnPause;
	private UILabel lblStart;
	private UILabel lblLevel;

	public UITexture mobileTiltTutorialSprite;
	public UILabel lblMobileTiltTutorialSprite;

	private UIWidget pnlGameOver;
	private bool showGameOver;
	private UIWidget pnlPause;

	private UIButton btnAndroidShare;
	private bool isAndroidShareProcessing;

	/// <summary>
	/// 1, -1 or 0: a hard carve to the right, to the left, or none, worked out in FixedUpdate.
	/// </summary>
	private int turnType;
	private float startZ;
	private int roadDistance;
	private bool isStarting = true;
	/// <summary>
	/// The side a new hard carve must go to for turnType to be nonzero; reset whenever steering
	/// drops under 0.7.
	/// </summary>
	private int oldTurnType = 1;
	public int score;
	/// <summary>
	/// Pool of labels reused round-robin by ShowBonus; bonusScript holds their BonusDestroy
	/// components at the same indices.
	/// </summary>
	public List<UILabel> bonus = new List<UILabel> ();
	private List<BonusDestroy> bonusScript = new List<BonusDestroy> ();
	private int oldScore;
	/// <summary>
	/// Distance score already added to score, so each step adds only the change and bonus points
	/// stay.
	/// </summary>
	private int oldDistanceScore;
	public float timeLeft;
	private bool timeStop;
	private bool isGameOver;
	/// <summary>
	/// Written by UpdateTimer and read by UpdateTimerCoroutine, which shares them between the two
	/// loops.
	/// </summary>
	private float minutes;
	private float seconds;
	public int flagCounter;
	private int oldFlagCounter;
	public bool isFly;
	private float flyTime;
	private bool flySound;

	private int bonusCounter;

	GameObject musicManagerObject;
	MusicManager musicManager;

	void Awake ()
	{
		instance = this;

		// Keeps Update and FixedUpdate idle until the StartGame countdown sets the state to play.
		GameManager.gameState = Enums.GameState.start;

		thisTransform = transform;
		thisRigidbody = thisTransform.rigidbody;
		skierBody = thisTransform.FindChild ("SkierBody");
		animation = skierBody.GetComponent<Animation> ();
		soundController = this.GetComponent<SoundController> ();

		speed = minSpeed;
		// The cap rises 5 per level and is clamped to at most 70; e.g. maxDefault 40 gives 55 on
		// level 3 and 70 from level 6 on.
		maxSpeed = Mathf.Clamp (maxDefault + (GameManager.level * 5f), maxDefault, 70f);
		// Level 1 needs 15 flags and every other level 25.
		GameManager.maxFlag = (GameManager.level == 1) ? 15 : 25;
		flagCounter = 0;

		handlingRate = handlingDefault + handling * handlingRatio;

		roadDistance = 0;

		timeLeft = GameManager.timeLeft;
		timeStop = false;
		isGameOver = false;

		// Origin for the distance part of the score in FixedUpdate.
		startZ = thisTransform.position.z;
		particleEmitter = thisTransform.FindChild ("SnowParticle").GetComponentInChildren (typeof(ParticleEmitter)) as ParticleEmitter;
		wheel = GetComponent<WheelCollider> ();

		isFly = false;
		flyTime = 0f;
		flySound = false;

		// Each UI element is found by object name; if a name is missing from the scene,
		// GetComponent throws on null and the rest of Awake doesn't run.
		lblSpeed = (UILabel)GameObject.Find ("lblSpeed").GetComponent (typeof(UILabel));
		lblTime = (UILabel)GameObject.Find ("lblTime").GetComponent (typeof(UILabel));
		lblScore = (UILabel)GameObject.Find ("lblScore").GetComponent (typeof(UILabel));
		lblFlag = (UILabel)GameObject.Find ("lblFlag").GetComponent (typeof(UILabel));
		// Starts the flag label at zero, e.g. "0/15" on level 1.
		lblFlag.text = flagCounter.ToString () + "/" + GameManager.maxFlag;
		lblGameOverScore = (UILabel)GameObject.Find ("lblGameOverScore").GetComponent (typeof(UILabel));
		btnGasTilt = (UISprite)GameObject.Find ("btnGasTilt").GetComponent (typeof(UISprite));
		btnBrakeTilt = (UISprite)GameObject.Find ("btnBrakeTilt").GetComponent (typeof(UISprite));
		btnManualLeft = (UITexture)GameObject.Find ("btnManualLeft").GetComponent (typeof(UITexture));
		btnManualRight = (UITexture)GameObject.Find ("btnManualRight").GetComponent (typeof(UITexture));
		btnBrakeManual = (UISprite)GameObject.Find ("btnBrakeManual").GetComponent (typeof(UISprite));
		btnPause = (UISprite)GameObject.Find ("btnPause").GetComponent (typeof(UISprite));
		// The pause button stays hidden until the countdown ends.
		NGUITools.SetActive (btnPause.gameObject, false);
		lblStart = (UILabel)GameObject.Find ("lblStart").GetComponent (typeof(UILabel));
		lblStart.text = string.Empty;
		isStarting = true;
		lblLevel = (UILabel)GameObject.Find ("lblLevel").GetComponent (typeof(UILabel));
		lblLevel.text = "Level " + GameManager.level;
		if (GameManager.gameModeType == Enums.GameMode.freeStyle) {
			NGUITools.SetActive (lblLevel.gameObject, false);
		}

		// The tutorial text uses '+' between lines, and each piece gets a newline, the last one
		// too: "Tilt+Tap" becomes "Tilt\nTap\n".
		string[] tutorialLines = GameManager.mobileTiltTutorial.Split ('+');
		StringBuilder tutorialText = new StringBuilder ();
		foreach (string line in tutorialLines) {
			tutorialText.Append (line + System.Environment.NewLine);
		}
		lblMobileTiltTutorialSprite.text = tutorialText.ToString ();

		btnAndroidShare = (UIButton)GameObject.Find ("btnAndroidShare").GetComponent (typeof(UIButton));

		// The panels start hidden even if they were left active in the scene.
		pnlGameOver = (UIWidget)GameObject.Find ("pnlGameOver").GetComponent (typeof(UIWidget));
		if (pnlGameOver.gameObject.activeSelf) {
			NGUITools.SetActive (pnlGameOver.gameObject, false);
		}

		pnlPause = (UIWidget)GameObject.Find ("pnlPause").GetComponent (typeof(UIWidget));
		if (pnlPause.gameObject.activeSelf) {
			NGUITools.SetActive (pnlPause.gameObject, false);
		}

		// Builds bonusScript in the same order as bonus, so ShowBonus can use one index for both
		// lists.
		for (int i = 0; i <= bonus.Count - 1; i++) {
			bonusScript.Add (bonus [i].GetComponent<BonusDestroy> ());
		}

		#region FindMusicManager
		// The music manager is optional; without an object tagged MusicManager this block does
		// nothing.
		musicManagerObject = GameObject.FindGameObjectWithTag ("MusicManager");
		if (musicManagerObject) {
			musicManager = musicManagerObject.GetComponent<MusicManager> ();
			if (MusicManager.Instance != null) {
				MusicManager.Instance.FadeOutMusic (1);
			}
		}
		#endregion
	}

	void Start ()
	{
		// Only Android and iPhone count as mobile; every other platform reads the keyboard axes in
		// Update.
		isMobilePlatform = ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer));
		// Update divides this by speedRatio to get speed gained per second; e.g. 20 over a ratio
		// of 2 gives 10 per second with gas.
		acceleration = (maxSpeed * maxSpeed) / accelerationRate;
		animation ["idle3"].speed = 0.25f;
		animation.CrossFade ("idle3", 0.2f);
		// No snow until Update turns emission on during play.
		particleEmitter.minEmission = 0f;
		particleEmitter.maxEmission = 0f;

		// The tilt brake button shows only in Tilt mode, the three manual buttons only in Manual
		// mode, and the gas button only when driving isn't automatic.
		if (GameManager.gameControllerMode != Enums.ControllerMode.Tilt) {
			NGUITools.SetActive (btnBrakeTilt.gameObject, false);

		}
		if (GameManager.gameControllerMode != Enums.ControllerMode.Manual) {
			NGUITools.SetActive (btnManualLeft.gameObject, false);
			NGUITools.SetActive (btnManualRight.gameObject, false);
			NGUITools.SetActive (btnBrakeManual.gameObject, false);
		}

		if (GameManager.isAutomatic) {
			NGUITools.SetActive (btnGasTilt.gameObject, false);
		}

		// Only slalom mode has a countdown. The coroutine only redraws the label, and UpdateTimer
		// in Update does the counting.
		if (GameManager.gameModeType == Enums.GameMode.slalom) {
			StartCoroutine (UpdateTimerCoroutine ());
		}
		// The countdown coroutine is what first sets gameState to play.
		StartCoroutine (StartGame ());
	}

	void Update ()
	{
		// Outside play the method only stops the snow.
		if (GameManager.gameState != Enums.GameState.play || GameManager.gameState == Enums.GameState.gameOver || GameManager.gameState == Enums.GameState.paused) {
			particleEmitter.emit = false;
			return;
		}

		if (isMobilePlatform) {
			if (GameManager.gameControllerMode == Enums.ControllerMode.Tilt) {

				// Tilt scales the accelerometer's x and clamps it to [-1, 1]; e.g. 0.3 at
				// sensitivity 2 gives 0.6.
				moveHorizontal = Mathf.Clamp (Input.acceleration.x * horizontalSensitivity, -1f, 1f);
			} else if (GameManager.gameControllerMode == Enums.ControllerMode.Manual) {
				// With both buttons or neither held, steering eases back to zero at
				// horizontalSensitivity per second and stops at zero without crossing it.
				if ((isLeft && isRight) || (!isLeft && !isRight)) {
					if (moveHorizontal > 0f) {
						moveHorizontal = Mathf.Max (0f, moveHorizontal - (Time.deltaTime * horizontalSensitivity));
					} else if (moveHorizontal < 0f) {
						moveHorizontal = Mathf.Min (0f, moveHorizontal + (Time.deltaTime * horizontalSensitivity));
					}
				} else {
					// One button held ramps steering toward that side; the bound is checked before
					// the step, so the value can pass ±1 by one frame's step.
					if (isLeft && moveHorizontal > -1f) {
						moveHorizontal -= Time.deltaTime * horizontalSensitivity;
					}
					if (isRight && moveHorizontal < 1f) {
						moveHorizontal += Time.deltaTime * horizontalSensitivity;
					}
				}
			}
		} else {
			// On the keyboard, the axis value for moveVertical is overwritten by the speed rules
			// below; only the arrow keys drive gas and brake.
			moveVertical = Input.GetAxis ("Vertical");
			moveHorizontal = Input.GetAxis ("Horizontal");
			if (GameManager.isAutomatic) {
				isGas = true;
			} else {
				isGas = Input.GetKey (KeyCode.UpArrow);
			}
			isBrake = Input.GetKey (KeyCode.DownArrow);
		}

		// A NaN from the accelerometer would spread into torque and steer angle, so it becomes
		// zero.
		if (float.IsNaN (moveHorizontal) || GameManager.gameState != Enums.GameState.play) {
			moveHorizontal = 0f;
		}

		// Above minSpeed, braking or steering past 0.65 removes braking per second, gas adds
		// acceleration/speedRatio, and coasting adds a quarter of that. At minSpeed the skier
		// can't slow down. Example: acceleration 20 and speedRatio 2 give 10 per second with gas
		// and 2.5 coasting.
		if (speed > minSpeed) {
			if (isBrake || Mathf.Abs (moveHorizontal) > 0.65f) {
				moveVertical = -1f;
				speed -= braking * Time.deltaTime;
			} else if (isGas) {
				moveVertical = 1f;
				speed += Time.deltaTime * (acceleration / (speedRatio));
			} else {
				moveVertical = 1f;
				speed += Time.deltaTime * (acceleration / (speedRatio) / 4);
			}
		} else {
			if (isGas) {
				moveVertical = 1f;
				speed += Time.deltaTime * (acceleration / (speedRatio));
			} else {
				moveVertical = 1f;
				speed += Time.deltaTime * (acceleration / (speedRatio) / 4);
			}
		}
		speed = Mathf.Clamp (speed, minSpeed, maxSpeed);

		if (GameManager.gameModeType == Enums.GameMode.slalom) {
			UpdateTimer ();
		}

		// Compares the body's real speed with the cap. Brake torque is 20 times the gap to
		// maxSpeed times brakeFactor when braking or steering past 0.8. When coasting over the cap
		// it is the gap alone. Example: 60 against 55 with brakeFactor 2 gives 200 braking and 10
		// coasting. The motor drives only at or below the cap with no brake.
		float currentSpeed = thisRigidbody.velocity.magnitude;
		// Motor torque is reset every frame, so it is nonzero only in the one branch below that
		// sets it.
		wheel.motorTorque = 0;
		if (currentSpeed <= maxSpeed) {
			if (isBrake || Mathf.Abs (moveHorizontal) > 0.8f) {
				wheel.brakeTorque = Mathf.Abs (((currentSpeed - maxSpeed) * brakeFactor) * 20f);
			} else {
				// Torque grows with target speed and frame time; e.g. speed 30 at 0.02 s gives 12.
				wheel.motorTorque = speed * 20f * Time.deltaTime;
				wheel.brakeTorque = 0;
			}
		} else {
			if (isBrake || Mathf.Abs (moveHorizontal) > 0.8f) {
				wheel.brakeTorque = Mathf.Abs (((currentSpeed - maxSpeed) * brakeFactor) * 20f);
			} else {
				wheel.brakeTorque = Mathf.Abs ((currentSpeed - maxSpeed) * brakeFactor);
			}
		}

		//road sides collider prevention
		if ((thisTransform.eulerAngles.y > 180f && (thisTransform.eulerAngles.y < 290f && moveHorizontal < 0f)) || (thisTransform.eulerAngles.y > 70f && (thisTransform.eulerAngles.y < 180f && moveHorizontal > 0f))) {
			// With yaw in 180–290° and leftward input, or 70–180° and rightward input, steering is
			// dropped so the skier turns no further toward the road sides. This runs after the
			// brake checks, so hard steering still brakes.
			moveHorizontal = 0f;
		}

		// Dead zone of 0.11. The steer angle shrinks as speed grows: at 20 the factor is 4/20 =
		// 0.2. Below speed 1 it is taken as 1, so a body at rest gets no infinite angle.
		if (Mathf.Abs (moveHorizontal) > 0.11f) {
			wheel.steerAngle = ((1f / (Mathf.Max (currentSpeed, 1f) / 4)) * moveHorizontal * turnProgression) * Time.deltaTime;
			// Extra yaw torque, added together with the steer angle, turns the body directly.
			thisRigidbody.AddRelativeTorque ((Vector3.up * moveHorizontal) * turnProgression * 2f * Time.deltaTime);
		}

		// In the air, each frame removes 0.3 from the vertical velocity and counts airtime; the
		// cheer plays once per flight after 0.5 s above speed 25.
		if (isFly) {
			thisRigidbody.AddForce (Vector3.up * -0.3f, ForceMode.VelocityChange);
			flyTime += Time.deltaTime;

			if (flyTime >= 0.5f && !flySound && currentSpeed > 25f) {
				soundController.ApplyWoohooSound ();
				flySound = true;
			}
		} else {
			flyTime = 0f;
			flySound = false;
		}
		// Snow falls only on the ground above speed 15, with emission from 3 to 5.5 per unit of
		// speed; e.g. 20 gives 60 to 110.
		particleEmitter.emit = !isFly && currentSpeed > 15f;
		particleEmitter.minEmission = currentSpeed * 3;
		particleEmitter.maxEmission = currentSpeed * 5.5f;
	}

	void FixedUpdate ()
	{
		// On game over, velocity is zeroed every step. Until showGameOver is set, ShowGameOver is
		// scheduled again each step. After it fires, the panel opens once, and activeSelf keeps it
		// from opening again. interstitialCount is set to 99 before CheckInterstitial increments
		// it, so an ad shows whenever interstitialMax is below 100.
		if (GameManager.gameState == Enums.GameState.gameOver) {
			thisRigidbody.velocity = Vector3.zero;
			if (!pnlGameOver.gameObject.activeSelf && showGameOver) {
				soundController.StopSounds ();
				GameManager.interstitialCount = 99;
				CheckInterstitial ();
				lblGameOverScore.text = score.ToStringLookup ();
				NGUITools.SetActive (pnlGameOver.gameObject, true);
				soundController.ApplyDeadSound ();
			} else {
				if (!showGameOver) {
					Invoke ("ShowGameOver", 0.5f);
				}
			}
		}

		if (GameManager.gameState != Enums.GameState.play) {
			return;
		}

		if (isMobilePlatform) {
			if (GameManager.gameControllerMode == Enums.ControllerMode.Tilt) {
				isGas = false;
				isBrake = false;
				// The flags are cleared every step so that a lifted finger releases them. Touches
				// in the bottom 35% brake on the left half and give gas on the right half unless
				// driving is automatic.
				if (Input.touchCount > 0) {
					for (int i = 0; i < Input.touches.Length; i++) {
						if (Input.touches [i].position.x < 0.5f * Screen.width) {
							if (Input.touches [i].position.y < 0.35f * Screen.height) {
								isBrake = true;
							}
						}

						if (!GameManager.isAutomatic) {
							if (Input.touches [i].position.x > 0.5f * Screen.width) {
								if (Input.touches [i].position.y < 0.35f * Screen.height) {
									isGas = true;
								}
							}
						}
					}
				}

			} else if (GameManager.gameControllerMode == Enums.ControllerMode.Manual) {
				// The bottom 35% of the screen is split by width: 0–20% left, 20–40% right, 60–80%
				// brake, 80–100% gas; the 40–60% band does nothing.
				isGas = false;
				isBrake = false;
				isLeft = false;
				isRight = false;
				if (Input.touchCount > 0) {
					for (int i = 0; i < Input.touches.Length; i++) {
						if (Input.touches [i].position.x < 0.2f * Screen.width) {
							if (Input.touches [i].position.y < 0.35f * Screen.height) {
								isLeft = true;
							}
						}

						if (Input.touches [i].position.x > 0.2f * Screen.width) {
							if (Input.touches [i].position.x < 0.4f * Screen.width) {
								if (Input.touches [i].position.y < 0.35f * Screen.height) {
									isRight = true;
								}
							}
						}

						if (Input.touches [i].position.x > 0.6f * Screen.width) {
							if (Input.touches [i].position.x < 0.8f * Screen.width) {
								if (Input.touches [i].position.y < 0.35f * Screen.height) {
									isBrake = true;
								}
							}
						}

						if (!GameManager.isAutomatic) {
							if (Input.touches [i].position.x > 0.8f * Screen.width) {
								if (Input.touches [i].position.y < 0.35f * Screen.height) {
									isGas = true;
								}
							}
						}
					}
				}
			}
		}

		// Automatic driving holds gas unless braking, and brake always wins over gas.
		if (GameManager.isAutomatic && !isBrake) {
			isGas = true;
		}

		if (isGas && isBrake) {
			isGas = false;
		}

		// A carve counts only above speed 15 with steering past 0.7 toward oldTurnType's opposite.
		// Example: input 0.3 sets oldTurnType to -1, then 0.9 gives turnType 1. The sound below
		// also needs a body speed over 20 and then sets oldTurnType to 1.
		turnType = ((speed > 15f) && (moveHorizontal > 0.7f) && oldTurnType == -1) ? (1) : ((speed > 15f) && (moveHorizontal < -0.7f) && oldTurnType == 1) ? (-1) : 0;

		if (Mathf.Abs (moveHorizontal) < 0.7f) {
			oldTurnType = (moveHorizontal > 0f) ? -1 : 1;
		}

		if ((Mathf.Abs (moveHorizontal) > 0.7f) && !isFly) {
			if (thisRigidbody.velocity.magnitude > 20) {
				if (turnType != 0 && turnType != oldTurnType) {
					soundController.ApplyTurnSound ();
					oldTurnType = turnType;
				}
				// Hard carving above 20 hides the snow for this step, and Update sets it again
				// next frame.
				particleEmitter.emit = false;
			}
		}

		// Animations go by priority: brake, then a jump when airborne nearly straight above
		// minSpeed + 5, then a jump for steering over 0.5, then "fast" from minSpeed + 15, then
		// idle above minSpeed. At minSpeed with none of these, the current animation keeps
		// playing.
		if (isBrake) {
			animation.CrossFade ("brake", 0.2f);
		} else if (isFly && Mathf.Abs (moveHorizontal) < 0.5f && (speed > minSpeed + 5f)) {		
			animation ["jump"].speed = 0.5f;
			animation.CrossFade ("jump", 0.2f);
		} else if (Mathf.Abs (moveHorizontal) > 0.5f) {
			animation ["jump"].speed = 0.5f;			
			animation.CrossFade ("jump", 0.2f);
		} else if (speed >= minSpeed + 15f) {			
			animation.Play ("fast");
		} else if (speed > minSpeed) {			
			animation.CrossFade ("idle3", 0.2f);
		}

		// The label is redrawn only when speed changes, showing it floored, e.g. 23.8 as 23.
		if (speed != oldSpeed) {
			lblSpeed.text = Mathf.FloorToInt (speed).ToStringLookup ();
			oldSpeed = speed;
		}

		// Score follows 50 per level plus 10 per 100 units of z travelled, and keeps the bonuses
		// added on top. Example: level 2 and 1530 units give 100 + 150 = 250.
		roadDistance = (int)Mathf.Round ((thisTransform.position.z - startZ) / 100f);
		int distanceScore = GameManager.level * 50 + roadDistance * 10;
		// Only the change is added, so bonus points from ShowBonus stay and moving back down the z
		// axis lowers the score.
		score += distanceScore - oldDistanceScore;
		oldDistanceScore = distanceScore;

		if (score != oldScore) {
			lblScore.text = score.ToStringLookup ();
			oldScore = score;
		}
		// flagCounter is public and changed outside this file; the label is redrawn only when it
		// changes.
		if (flagCounter != oldFlagCounter) {
			lblFlag.text = flagCounter.ToString () + "/" + GameManager.maxFlag;
			oldFlagCounter = flagCounter;
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		// Each frame of wall contact, on enter and on stay, snaps the body's rotation to identity,
		// facing straight along world forward.
		if (collision.gameObject.CompareTag ("Wall")) {
			WallCollision ();
		}
	}

	void OnCollisionStay (Collision collision)
	{
		if (collision.gameObject.CompareTag ("Wall")) {
			WallCollision ();
		}
	}

	void OnCollisionExit (Collision collision)
	{
	}

	void WallCollision ()
	{
		thisRigidbody.rotation = Quaternion.identity;
	}
	
	/// <summary>
	/// Uses the labels in turn: with three labels the indices go 0, 1, 2, 0. The label moves to six
	/// times the skier's x and 100 above its last y, so each reuse lifts it again. The bonus list
	/// must not be empty.
	/// </summary>
	public void ShowBonus (int point)
	{
		bonus [bonusCounter].transform.localPosition = new Vector3 (thisTransform.position.x * 6f, bonus [bonusCounter].transform.localPosition.y + 100f, bonus [bonusCounter].transform.localPosition.z);
		bonusScript [bonusCounter].point = point;
		if (!bonus [bonusCounter].gameObject.activeSelf) {
			NGUITools.SetActive (bonus [bonusCounter].gameObject, true);
		}
		score += point;
		bonusCounter++;
		if (bonusCounter > bonus.Count - 1) {
			bonusCounter = 0;
		}

		soundController.ApplySwipeSwooshSound ();
	}


	/// <summary>
	/// Called through Invoke from FixedUpdate, half a second after game over.
	/// </summary>
	void ShowGameOver ()
	{
		showGameOver = true;
	}

	IEnumerator StartGame ()
	{
		// The flag lets the countdown run only once. It shows 3, 2 and 1 for 0.2 s each, then
		// "GO!" on even passes and a blank on odd passes, six passes of 0.2 s, about 1.8 s in all
		// before play.
		if (isStarting) {
			isStarting = false;
			lblStart.text = "3";
			yield return new WaitForSeconds (0.2f);
			lblStart.text = "2";
			yield return new WaitForSeconds (0.2f);
			lblStart.text = "1";
			yield return new WaitForSeconds (0.2f);
			lblStart.text = "GO!";

			for (int i = 0; i < 6; i++) {
				if (i % 2 == 0) {
					lblStart.text = "GO!";
				} else {
					lblStart.text = string.Empty;
				}
				yield return new WaitForSeconds (0.2f);
			}

			soundController.StartSound ();
			NGUITools.SetActive (lblLevel.gameObject, false);
			NGUITools.SetActive (lblStart.gameObject, false);
			NGUITools.SetActive (btnPause.gameObject, true);
			GameManager.gameState = Enums.GameState.play;

			if (Application.isMobilePlatform && GameManager.gameControllerMode == Enums.ControllerMode.Tilt) {
				NGUITools.SetActive (mobileTiltTutorialSprite.gameObject, true);
			}
		}
		yield return null;
	}

	public void PauseOnClick ()
	{
		// Pausing works only during play. Setting timeScale to 0 also stalls the WaitForSeconds
		// coroutines, such as the timer label.
		if (GameManager.gameState != Enums.GameState.play) {
			return;
		}

		GameManager.interstitialCount = 99;
		CheckInterstitial ();

		soundController.ApplySelectSound ();
		GameManager.gameState = Enums.GameState.paused;
		soundController.StopSounds ();
		NGUITools.SetActive (pnlPause.gameObject, true);
		NGUITools.SetActive (btnPause.gameObject, false);
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			AdMobManager.instance.BannerShow ();
		}
		thisRigidbody.isKinematic = true;
		Time.timeScale = 0f;
	}

	public void ResumeOnClick ()
	{
		StartCoroutine (WaitAndStartGame ());
	}

	/// <summary>
	/// gameState stays paused through this countdown, so Update and FixedUpdate stay idle until the
	/// end.
	/// </summary>
	IEnumerator WaitAndStartGame ()
	{
		NGUITools.SetActive (pnlPause.gameObject, false);
		NGUITools.SetActive (lblStart.gameObject, true);
		// timeScale must return to 1 before the waits, because WaitForSeconds uses scaled time and
		// would never finish at 0.
		Time.timeScale = 1;

		soundController.ApplySelectSound ();
		lblStart.text = "3";
		yield return new WaitForSeconds (0.3f);
		lblStart.text = "2";
		yield return new WaitForSeconds (0.3f);
		lblStart.text = "1";
		yield return new WaitForSeconds (0.3f);

		NGUITools.SetActive (lblStart.gameObject, false);
		NGUITools.SetActive (btnPause.gameObject, true);
		thisRigidbody.isKinematic = false;
		GameManager.interstitialCount++;
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			AdMobManager.instance.BannerHide ();
		}
		GameManager.gameState = Enums.GameState.play;
		yield return null;
	}

	public void RestartOnClick ()
	{
		// timeScale carries across scene loads, so it is reset before the next scene is recorded
		// in GameManager.scene and LoadingScreen is loaded.
		Time.timeScale = 1;
		System.GC.Collect ();
		soundController.ApplySelectSound ();
		GameManager.interstitialCount++;
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			AdMobManager.instance.BannerHide ();
		}
		GameManager.scene = "PlayGame";
		Application.LoadLevel ("LoadingScreen");
	}

	public void MainmenuOnClick ()
	{
		soundController.ApplySelectSound ();
		GameManager.interstitialCount++;
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			AdMobManager.instance.BannerHide ();
		}
		Time.timeScale = 1;
		GameManager.scene = "MainMenu";
		Application.LoadLevel ("LoadingScreen");
	}

	/// <summary>
	/// Stops for good once the game is over. If time ran out on the last call, the game ends on
	/// this one.
	/// </summary>
	void UpdateTimer ()
	{
		if (isGameOver) {
			return;
		}

		if (timeStop) {
			GameOver ();
			return;
		}
		if (GameManager.gameState != Enums.GameState.play) {
			return;
		}

		// Example: 75.4 seconds left gives minutes 1 and seconds 15.4, shown as "01:15". Values
		// over 59 are held at 59 so that rounding in the "00" format can't show 60. C#'s % keeps
		// the sign, so negative time gives negative minutes and ends the countdown.
		timeLeft -= Time.deltaTime;
		minutes = Mathf.Floor (timeLeft / 60f);
		seconds = timeLeft % 60f;
		if (seconds > 59f) {
			seconds = 59f;
		}
		if (minutes < 0f) {
			timeStop = true;
			minutes = 0f;
			seconds = 0f;
		}
	}

	public void GameOver ()
	{
		GameManager.gameState = Enums.GameState.gameOver;
		isGameOver = true;
		StopCoroutine (UpdateTimerCoroutine ());
	}

	/// <summary>
	/// Redraws the label five times a second until timeStop is set.
	/// </summary>
	IEnumerator UpdateTimerCoroutine ()
	{
		while (!timeStop) {
			string m = minutes.ToString ("00");
			string s = seconds.ToString ("00");
			lblTime.text = m + ":" + s;
			yield return new WaitForSeconds (0.2f);
		}
	}

	/// <summary>
	/// The button stays hidden while a share runs, and the flag keeps a second capture from
	/// starting.
	/// </summary>
	public void ShareOnClick ()
	{
		NGUITools.SetActive (btnAndroidShare.gameObject, false);
		if (!isAndroidShareProcessing) {
			StartCoroutine (AndroidShareScreenshot ());
		}
	}

	public IEnumerator AndroidShareScreenshot ()
	{
		isAndroidShareProcessing = true;

		// Waits for the end of the frame so ReadPixels reads the fully drawn screen.
		yield return new WaitForEndOfFrame ();
		var screenTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply ();
		
		byte[] dataToSave = screenTexture.EncodeToPNG ();
		Destroy (screenTexture);
		// The PNG is named from the current local time down to the second, in the app's persistent
		// data folder.
		string destination = Path.Combine (Application.persistentDataPath, System.DateTime.Now.ToString ("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes (destination, dataToSave);

		// Outside the editor, this builds an Android ACTION_SEND intent with the file URI and text
		// and subject extras and starts it from Unity's current activity. The later setType call
		// replaces the earlier one, so the type ends as image/png.
		if (!Application.isEditor) {
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");

			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://" + destination);

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");

			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), " " + GameManager.productName + " NEW SCORE");
			intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), "SUBJECT");

			intentObject.Call<AndroidJavaObject> ("setType", "image/png");

			AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");

			currentActivity.Call ("startActivity", intentObject);
		}

		isAndroidShareProcessing = false;
		NGUITools.SetActive (btnAndroidShare.gameObject, true);
	}

	public void RateOnClick ()
	{
		GlobalUtils.OpenApplicationPage ();
	}

	void OnApplicationQuit ()
	{
	}

	/// <summary>
	/// Only on mobile: this shows the banner and counts one step; once the count passes
	/// interstitialMax it resets to 0 and shows an interstitial. With a max of 3, the fourth step
	/// shows the ad, and resume, restart and menu count steps too.
	/// </summary>
	void CheckInterstitial ()
	{
		if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer)) {
			AdMobManager.instance.BannerShow ();
			GameManager.interstitialCount++;
			if (GameManager.interstitialCount > GameManager.interstitialMax) {
				GameManager.interstitialCount = 0;
				AdMobManager.instance.InterstitialShow ();
			}
		}
	}
}
