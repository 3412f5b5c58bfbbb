/*
 * Plays slalom and freestyle runs on the default platform with keys, triggers and pushes, and
 * checks speed limits, the timer, flags, level finishes, game over, pause, road recycling, flight,
 * sounds and cameras. Slalom opens the menu, sets GameManager.level, then presses Play and waits
 * past the countdown, so each test starts on a running level. Assertions read the skier through
 * Session.Skier, labels through Session.Text, and the scene tree through GameObject.Find.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunTests
{
	static Session Slalom (int level = 1)
	{
		var session = new Session ();
		session.Run ("wait 1");
		// The level is set after the menu has loaded, so it replaces the value read from saved
		// settings.
		GameManager.level = level;
		session.Run ("click PlayOnClick", "wait 2.2");
		return session;
	}

	[Fact]
	public void SlalomCountsDownThenPlaysWithSpeedScoreAndTimer ()
	{
		using var session = new Session ();
		session.Run ("wait 1", "click PlayOnClick", "wait 0.1");
		Assert.Equal ("Level 1", Session.Text ("lblLevel"));
		Assert.Equal ("0/15", Session.Text ("lblFlag"));
		var countdown = new List<string> ();
		// Polls every 0.02 s until play, keeping each new non-empty countdown text in the order it
		// appeared.
		while (GameManager.gameState != Enums.GameState.play) {
			if (Session.Shown ("lblStart") && Session.Text ("lblStart") != "" && !countdown.Contains (Session.Text ("lblStart")))
				countdown.Add (Session.Text ("lblStart"));
			session.Run ("wait 0.02");
		}
		Assert.Equal (new[] { "3", "2", "1", "GO!" }, countdown);
		session.Run ("press UpArrow", "wait 9");
		// After 9 s of gas the speed sits at level 1's maximum of 55.
		Assert.Equal ("55", Session.Text ("lblSpeed"));
		session.Run ("move Skier 0 0 1530", "wait 0.02");
		Assert.Equal ("200", Session.Text ("lblScore"));
		Assert.Matches ("^02:5[01]$", Session.Text ("lblTime"));
	}

	[Fact]
	public void SpeedStaysBetweenMinimumAndLevelMaximumAndBrakesOnDownOrHardSteer ()
	{
		using var session = Slalom (2);
		session.Run ("press UpArrow", "wait 12");
		Assert.Equal (60f, Session.Skier.speed);
		session.Run ("release UpArrow", "press DownArrow", "wait 1");
		// One second of braking from level 2's maximum of 60 is expected to leave 50.
		Assert.Equal (50f, Session.Skier.speed, 1);
		session.Run ("wait 10");
		// Ten more seconds of braking stop at the minimum speed of 10, not below it.
		Assert.Equal (10f, Session.Skier.speed);
		session.Run ("release DownArrow", "press UpArrow", "wait 2", "press LeftArrow", "wait 1");
		// Two seconds of gas from 10 add 2 × 60 × 60 / 500 = 14.4, and a second of hard steering
		// takes 10 back off, giving about 14.4.
		Assert.Equal (10f + 2 * 60 * 60 / 500f - 10f, Session.Skier.speed, 0);
	}

	[Fact]
	public void TimerEndsTheRunAtZero ()
	{
		using var session = Slalom ();
		// With one second left, the run is still on at 0.9 s and over by 1.1 s, with the label
		// clamped to 00:00.
		Session.Skier.timeLeft = 1f;
		session.Run ("wait 0.9");
		Assert.Equal (Enums.GameState.play, GameManager.gameState);
		session.Run ("wait 0.2");
		Assert.Equal (Enums.GameState.gameOver, GameManager.gameState);
		Assert.Equal ("00:00", Session.Text ("lblTime"));
	}

	[Fact]
	public void FlagCountsShowsARisingBonusAndAddsTen ()
	{
		using var session = Slalom ();
		string printed = session.Run ("enter Flag1", "wait 0.1");
		Assert.Equal ("1/15", Session.Text ("lblFlag"));
		Assert.Equal ("60", Session.Text ("lblScore"));
		Assert.Contains ("audioSwipeSwoosh plays swoosh", printed);
		var bonus = GameObject.Find ("lblBonus0").transform;
		float y = bonus.localPosition.y;
		session.Run ("wait 0.1");
		Assert.Equal ("+10", Session.Text ("lblBonus0"));
		// The bonus label must rise between the two readings and be gone 1.2 s after the flag.
		Assert.True (bonus.localPosition.y > y);
		session.Run ("wait 1");
		Assert.False (Session.Shown ("lblBonus0"));
	}

	[Theory]
	[InlineData (1, 14, false, "")]
	[InlineData (1, 15, true, "+5 Speed")]
	[InlineData (2, 24, false, "")]
	[InlineData (2, 25, true, "+5 Speed")]
	[InlineData (4, 25, true, "+50 Bonus")]
	public void FinishPassesWithFifteenFlagsOnLevelOneAndTwentyFiveLater (int level, int flags, bool passes, string finish)
	{
		using var session = Slalom (level);
		// Flags are entered by name in order; the 0.02 s step lets the score settle before it is
		// read as the baseline.
		for (int i = 1; i <= flags; i++)
			session.Run ("enter Flag" + i);
		session.Run ("wait 0.02");
		int score = Session.Skier.score;
		session.Run ("enter Finish", "wait 0.1");
		// A pass keeps the state at play; too few flags end the run.
		Assert.Equal (passes, GameManager.gameState == Enums.GameState.play);
		if (!passes)
			return;
		Assert.Equal ("Level " + (level + 1), Session.Text ("lblLevel"));
		Assert.Equal (finish, Session.Text ("lblFinish"));
		// The new maximum is 50 + 5 × new level, capped at 70: level 1 gives 60, and level 4 would
		// give 75, so it is held at 70.
		Assert.Equal (Mathf.Min (50 + 5 * (level + 1), 70), Session.Skier.maxSpeed);
		// Every pass adds 50, and from level 3 on another 50 is added.
		Assert.Equal (score + 50 + (level >= 3 ? 50 : 0), Session.Skier.score);
		Assert.Equal (level + 1, PlayerPrefs.GetInt ("GameLevel", 0));
		// Levels after the first need 25 flags, and the counter restarts at zero.
		Assert.Equal ("0/25", Session.Text ("lblFlag"));
	}

	[Fact]
	public void DeadTriggerStopsTheSkierAndShowsTheGameOverPanelHalfASecondLater ()
	{
		using var session = Slalom ();
		string printed = session.Run ("press UpArrow", "wait 1", "push Skier 0 0 20", "enter DeadTrigger0", "wait 0.4");
		Assert.Contains ("audioDead plays dead", printed);
		Assert.Equal (Enums.GameState.gameOver, GameManager.gameState);
		// Game over zeroes the velocity at once, but the panel and score appear only between 0.4 s
		// and 0.6 s.
		Assert.Equal (Vector3.zero, Session.Skier.thisRigidbody.velocity);
		Assert.False (Session.Shown ("pnlGameOver"));
		printed = session.Run ("wait 0.2");
		Assert.Contains ("audioSkier stops", printed);
		Assert.Equal (Session.Skier.score.ToString (), Session.Text ("lblGameOverScore"));
	}

	[Fact]
	public void FreestyleHasNoFlagsLevelOrTimerAndEveryFinishPasses ()
	{
		using var session = new Session ();
		session.Play ("TestOnClick");
		session.Run ("wait 2");
		Assert.False (Session.Shown ("Flag1"));
		Assert.False (Session.Shown ("lblLevel"));
		Assert.Equal ("", Session.Text ("lblTime"));
		session.Run ("enter Finish", "wait 0.1");
		Assert.Equal (Enums.GameState.play, GameManager.gameState);
		// A fresh data folder starts at level 1, so a level of 2 shows that the freestyle finish
		// still advanced the level.
		Assert.Equal (2, GameManager.level);
	}

	[Fact]
	public void PauseFreezesResumeCountsDownRestartAndMainMenuLeave ()
	{
		using var session = Slalom ();
		string printed = session.Run ("push Skier 0 0 10", "click PauseOnClick", "wait 1");
		Assert.Contains ("audioSkier stops", printed);
		Assert.True (Session.Shown ("pnlPause"));
		// Pausing sets timeScale to 0, so the push does not move the skier during the one-second
		// wait.
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (0f, Session.Skier.transform.position.z);
		session.Run ("click ResumeOnClick", "wait 0.1");
		// Resume shows a countdown first, and play resumes within one second.
		Assert.Equal ("3", Session.Text ("lblStart"));
		session.Run ("wait 0.9");
		Assert.Equal (Enums.GameState.play, GameManager.gameState);
		session.Run ("wait 0.5");
		Assert.True (Session.Skier.transform.position.z > 4f);
		// Restart must clear the flag just entered back to 0 of 15.
		session.Run ("enter Flag1", "click PauseOnClick", "click RestartOnClick", "wait 1");
		Assert.Equal ("0/15", Session.Text ("lblFlag"));
		printed = session.Run ("click MainmenuOnClick", "wait 2", "show");
		Assert.Contains ("scene MainMenu", printed);
		Assert.Contains ("MusicManager plays music", printed);
	}

	[Theory]
	[InlineData (0, 1, 2)]
	[InlineData (1, 2, 0)]
	[InlineData (2, 0, 1)]
	public void RoadTriggerMovesTheNextTwoRoadsAheadAndDown (int road, int next, int after)
	{
		using var session = Slalom ();
		var from = GameObject.Find ("Road" + road).transform.position;
		session.Run ("enter RoadChange" + road);
		// Triggers cycle 0 → 1 → 2 → 0: the next road moves 2000 ahead and 473 down from the one
		// hit, and the road after it moves twice that.
		Assert.Equal (from + new Vector3 (0f, -473f, 2000f), GameObject.Find ("Road" + next).transform.position);
		Assert.Equal (from + new Vector3 (0f, -946f, 4000f), GameObject.Find ("Road" + after).transform.position);
	}

	[Fact]
	public void LeavingTheRoadFliesWithWoohooAndPullTouchingItLandsAndWallsStraighten ()
	{
		using var session = Slalom ();
		// Leaving the road's FlyTrigger starts flight; the woohoo sound comes only after 0.4 s.
		string printed = session.Run ("press UpArrow", "wait 2", "push Skier 0 0 30", "exit FlyTrigger Road0", "wait 0.4");
		Assert.True (Session.Skier.isFly);
		Assert.Contains ("SkierBody plays jump", printed);
		Assert.DoesNotContain ("woohoo", printed);
		Assert.Contains ("audioWoohoo plays woohoo", session.Run ("wait 0.2"));
		Assert.True (Session.Skier.thisRigidbody.velocity.y < -5f);
		session.Run ("enter FlyTrigger Road0");
		Assert.False (Session.Skier.isFly);
		// The fourth move value turns the skier to a 40° heading; touching a wall resets its
		// rotation to identity.
		session.Run ("move Skier 0 0 0 40");
		Assert.Equal (40f, Session.Skier.transform.eulerAngles.y, 1);
		session.Run ("hit Wall0");
		Assert.Equal (Quaternion.identity, Session.Skier.transform.rotation);
	}

	[Fact]
	public void SoundsFollowTheRun ()
	{
		using var session = new Session ();
		string printed = session.Play ();
		Assert.Contains ("audioSelect plays select", printed);
		Assert.Contains ("audioStart plays start", printed);
		Assert.Contains ("MusicManager pauses", printed);
		session.Run ("press UpArrow", "wait 3");
		// The skier sound's volume tracks speed / 40 × sound volume, within 0.01.
		Assert.Equal (Session.Skier.speed / 40f * GameManager.soundVolume, GameObject.Find ("audioSkier").audio.volume, 0.01);
		printed = session.Run ("push Skier 0 0 30", "press LeftArrow", "wait 0.1");
		Assert.Contains ("audioTurn plays turn", printed);
	}

	[Fact]
	public void CamerasAndFollowersKeepToTheSkier ()
	{
		using var session = Slalom ();
		// The push is followed by a zero push, so the followers are checked after the skier has
		// slowed down.
		session.Run ("push Skier 0 0 20", "wait 2", "push Skier 0 0 0", "wait 2");
		var skier = Session.Skier.transform.position;
		Assert.Equal (new Vector3 (0f, 8f, 15f), GameObject.Find ("SnowFall").transform.position - skier);
		Assert.Equal (new Vector3 (0f, skier.y + 300f, skier.z), GameObject.Find ("Ambiance").transform.position);
		var chase = Camera.main.transform;
		Assert.Equal (skier.z - 3f, chase.position.z, 0);
		Assert.Equal (3f, chase.position.y, 1);
		Assert.Equal (45f, chase.eulerAngles.x, 0);
	}

	[Fact]
	public void CarCameraKeepsASpeedDistanceAndPitch ()
	{
		using var session = new Session ();
		session.Run ("wait 1", "click PlayOnClick", "wait 0.1");
		// The rig is built inactive so every CarCamera field is set before the component starts
		// running.
		var rig = new GameObject ("CarCamera");
		rig.SetActive (false);
		rig.AddComponent<Camera> ();
		var car = rig.AddComponent<CarCamera> ();
		car.targetTransform = Session.Skier.transform;
		car.angleSmooth = car.distanceSmooth = 5f;
		car.minCameraDistance = 10f;
		car.maxCameraDistance = 30f;
		car.distanceDifference = 20f;
		car.distanceRate = 5f;
		car.defaultAngle = 30f;
		car.angleDifference = 20f;
		car.angleRate = 4f;
		car.minAngle = 10f;
		car.maxAngle = 40f;
		rig.SetActive (true);
		// Equal minimum, maximum and current speed hold the skier at 40, so distance and pitch
		// settle to fixed values.
		Session.Skier.speed = Session.Skier.minSpeed = Session.Skier.maxSpeed = 40f;
		session.Run ("wait 4");
		Assert.Equal (-14f, rig.transform.position.z, 1);
		Assert.Equal (25f, rig.transform.eulerAngles.x, 1);
	}

	[Fact]
	public void SmoothFollowStaysBehindTheSkiersHeadingAndLooksAtIt ()
	{
		using var session = Slalom ();
		var rig = new GameObject ("SmoothFollow");
		rig.SetActive (false);
		rig.AddComponent<Camera> ();
		rig.AddComponent<SmoothFollow> ().target = Session.Skier.transform;
		rig.SetActive (true);
		// With the skier facing +x, the follower should settle 10 behind on x, 5 up, and turned to
		// the same 90° heading.
		Session.Skier.transform.rotation = Quaternion.Euler (0f, 90f, 0f);
		session.Run ("wait 5");
		var at = rig.transform.position;
		Assert.Equal (-10f, at.x, 1);
		Assert.Equal (5f, at.y, 1);
		Assert.Equal (0f, at.z, 1);
		Assert.Equal (90f, rig.transform.eulerAngles.y, 1);
	}
}
