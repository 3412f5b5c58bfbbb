/*
 * Groups the enums shared across the game. CarCamera reads GameState and ControllerMode: it skips
 * updates while the state is paused, and it sets play after the countdown.
 */
using UnityEngine;

public class Enums : MonoBehaviour {

    public enum GameState{
		waiting,//start
		start,//game start
		play,
		stop,//finish
		paused,
		menu,
		options,
		gameOver
	}
	
	public enum MessageType{
		Exit,
		OK,
		Selling
	}
    public enum GameMode
    {
        slalom,
        freeStyle
    }
    public enum ControllerMode{
		Tilt,
		Manual
	}
    public enum Language
    {
        English,
        Deutsch,
        Spanish,
        Français,
        Italiano,
        Turkce
    }

    public enum Direction
    {
        left,
        right,
        forward
    }
    public enum GraphicsQuality
    {
        High,
        Medium,
        Low
    }
}
