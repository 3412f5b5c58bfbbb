/*
 * Keeps a three-segment road looping: when the player enters this trigger, the other two segments
 * are moved ahead of this road's root object, taken from LevelManager.roads by index.
 */
using UnityEngine;

public class RoadChange : MonoBehaviour {

	public int roadNumber;

	private GameObject parentObject;
	private LevelManager levelManager;
	private float size = 2000f;
	private float height = 473f;

	void Awake()
	{
		levelManager = GameObject.Find("$LevelManager").GetComponent<LevelManager>();
		parentObject = GetParent (transform);
	}

	void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            Vector3 newPos = parentObject.transform.position;
            int nextRoad = 0, roadAfterNext = 0;
            switch (roadNumber)
            {
                case 0:
                    nextRoad = 1;
                    roadAfterNext = 2;
                    break;
                case 1:
                    nextRoad = 2;
                    roadAfterNext = 0;
                    break;
                case 2:
                    nextRoad = 0;
                    roadAfterNext = 1;
                    break;
            }

            // Each step adds 2000 on z and subtracts 473 on y; from a root at (0,0,0) the next
            // road goes to (0,-473,2000), the one after to (0,-946,4000).
            newPos.y -= height;
            newPos.z += size;
            levelManager.roads[nextRoad].transform.position = newPos;
            newPos.y -= height;
            newPos.z += size;
            levelManager.roads[roadAfterNext].transform.position = newPos;
        }
	}

	 /// <summary>
	 /// Returns the topmost ancestor, or the object itself if it has no parent.
	 /// </summary>
	 GameObject GetParent(Transform ParentSeekingObject){
		if(ParentSeekingObject.transform.parent != null)
			return GetParent(ParentSeekingObject.transform.parent.transform);
		return ParentSeekingObject.gameObject;
	}

}
