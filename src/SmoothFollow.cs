using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
[System.Serializable]
public class SmoothFollow : MonoBehaviour {
  public Transform target;
  public float distance = 10.0f;
  public float height = 5.0f;
  public float heightDamping = 2.0f;
  public float rotationDamping = 3.0f;

  Transform thisTransform;
  private Skier skier;

  void Awake () 
  {
    thisTransform = transform;
    useGUILayout = false;

    // target must be assigned before Awake runs, because its Skier component is looked up here.
    skier = target.GetComponent<Skier>();
  }

  void Start () 
  {
  }

  /// <summary>
  /// Runs in LateUpdate so the camera reads the target's position after it has moved this frame.
  /// </summary>
  void LateUpdate () 
  {
    float wantedRotationAngle = target.eulerAngles.y;
    float wantedHeight = target.position.y + height;

    float currentRotationAngle = thisTransform.eulerAngles.y;
    float currentHeight = thisTransform.position.y;

    // LerpAngle turns the short way across 0/360. With rotationDamping 3 at 60 fps, each frame
    // closes 3/60 = 5% of the gap.
    currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
    
    // Damp the height
    currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

    // Convert the angle into a rotation
    Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
    
    // Set the position of the camera on the x-z plane to:
    // distance meters behind the target
    thisTransform.position = target.position;
    // Only the yaw is used, so the camera stays level whatever the skier's pitch or roll.
    thisTransform.position -= currentRotation * Vector3.forward * distance;

    // Set the height of the camera
    Vector3 newPosition = thisTransform.position;
    newPosition.y = currentHeight;
    thisTransform.position = newPosition;
    
    // Always look at the target
    thisTransform.LookAt (target);
  }
}
