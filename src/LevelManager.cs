/*
 * Holds a level's road terrains and slalom flags. Outside slalom mode, Awake destroys every flag
 * object and empties the list, so no destroyed references stay in it.
 */
using UnityEngine;
using System.Collections.Generic;
using static Enums;

public class LevelManager : MonoBehaviour
{
	#region VARIABLES
	public List<Terrain> roads = new List<Terrain>();
	public List<GameObject> flags;
	#endregion
    #region OVERRIDES
    void Awake()
    {
        if (GameManager.gameModeType != GameMode.slalom)
        {
            for (int i = 0; i <= flags.Count - 1; i++)
                Destroy(flags[i]);
            flags.Clear();
        }
    }
	#endregion
}
