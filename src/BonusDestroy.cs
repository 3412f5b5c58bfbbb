using UnityEngine;

/// <summary>
/// Drives a floating "+points" label that starts inactive. When the label is enabled, its text and
/// x position are set. It then rises 2 units every LateUpdate, and after about 40 frames it returns
/// to its start position and deactivates itself.
/// </summary>
public class BonusDestroy : MonoBehaviour {

	Transform thisTransform;

	GameObject thisObject;

    Skier skier;

	UILabel lbl;

	Vector3 startPosition;
	/// <summary>
	/// Read in OnEnable, so it has to be set before the object is activated.
	/// </summary>
	[HideInInspector] public int point = 10;
	Vector3 activePosition;
	float timeLeft = 8.0f;
	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		thisObject = transform.gameObject;
        skier = (Skier)GameObject.Find("Skier").GetComponent("Skier");

		lbl = GetComponent<UILabel>();
		startPosition = thisTransform.localPosition;
	}
	
	void Start () {
		NGUITools.SetActive(thisObject, false);
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// The countdown is per frame, not per second: 8.0 / 0.2 gives about 40 visible frames.
		timeLeft -= 0.2f;
		if(timeLeft < 0.0f){
			thisTransform.localPosition = startPosition;
			NGUITools.SetActive(thisObject, false);
		}else{
			thisTransform.localPosition = new Vector3(activePosition.x, thisTransform.localPosition.y + 2.0f, thisTransform.localPosition.z);

		}
	}

	void OnEnable (){
		lbl.text = "+" + point;
		timeLeft = 8.0f;
        // The x position is fixed once, at activation, from the skier's world x scaled by 6. It
        // does not follow the skier afterwards.
        activePosition = new Vector3(skier.transform.position.x * 6.0f, thisTransform.localPosition.y, thisTransform.localPosition.z);
		
	}
}
