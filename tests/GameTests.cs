// One test a job of the game, run through the scenes that example/ builds, then the rules they rest on.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	
	// A first run of the game, or one with levels 1 to unlocked open: the menu loaded and started.
	static void Begin (int unlocked = 0, bool keyboard = false) {
		// Prefs, volume, the ad flag and the scene list live in statics that outlive each test, so
		// every run resets them.
		PlayerPrefs.DeleteAll();
		if (unlocked > 0) {
			// With unlocked at 0 the key stays absent, and MainMenuStartUnlocksStoredLevels
			// expects it to read 1 after the menu starts.
			PlayerPrefs.SetInt("AppParkIt", unlocked);
		}
		AudioListener.volume = 1;
		InterstitialAd.offline = false;
		Scenes.Setup(keyboard);
		// Destroys what the previous test left behind, except objects kept by DontDestroyOnLoad.
		Application.LoadLevel("0Main");
		// One frame so that Start runs on the menu's scripts.
		Program.Run("wait 0.02");
	}
	
	static void Level (int level, int unlocked = 0) {
		Begin(unlocked);
		// The second frame runs Start on the new level's scripts.
		Play("click Menu GoLevel " + level, "wait 0.02");
	}
	
	static void Play (params string[] lines) {
		foreach (string line in lines) {
			Program.Run(line);
		}
	}
	
	// What the speaker, the ad service and the store printed meanwhile.
	static string Printed (Action action) {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			action();
		}
		finally {
			// Restored in finally, so a failing action does not leave later output captured.
			Console.SetOut(console);
		}
		return printed.ToString();
	}
	
	static bool Shown (string name) {
		// Find sees only active objects, so an inactive panel and a missing one both count as not
		// shown.
		return GameObject.Find(name) != null;
	}
	
	static string Text (string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}
	
	static bool Open (int level) {
		return GameObject.Find("button" + level).GetComponent<Button>().interactable;
	}
	
	static CarController Car () {
		return GameObject.Find("Car").GetComponent<CarController>();
	}
	
	static void Park () {
		// Four Player contacts; ParkingCompletesNothingElse expects three Player contacts plus a
		// Cone not to complete.
		Play("enter Player", "enter Player", "enter Player", "enter Player");
	}
	
	[Fact]
	public void MainMenuStartUnlocksStoredLevels () {
		Assert.DoesNotContain("[ad]", Printed(() => Begin()));
		Assert.Equal(1, PlayerPrefs.GetInt("AppParkIt"));
		Assert.Equal(0, PlayerPrefs.GetInt("AppParkItLast"));
		Assert.True(Open(1));
		Assert.False(Open(2));
		Assert.False(Open(20));
		
		// Once a level is stored, starting the menu is expected to show an interstitial.
		Assert.Contains("shown", Printed(() => Begin(3)));
		Assert.True(Open(3));
		Assert.False(Open(4));
	}
	
	[Fact]
	public void MenuScreensSwitchWithStartAndEscape () {
		Begin();
		Play("click Menu StartGame");
		Assert.True(Shown("levels"));
		Assert.False(Shown("main"));
		Play("key escape", "wait 0.02");
		Assert.True(Shown("main"));
		Assert.False(Shown("levels"));
		Play("key escape", "wait 0.02");
		Assert.True(Shown("main"));
		Assert.False(Shown("levels"));
	}
	
	[Fact]
	public void GoLevelStoresAndLoadsTheLevel () {
		Level(5);
		Assert.Equal(5, PlayerPrefs.GetInt("AppParkItLast"));
		Assert.Equal("level5", Application.loadedLevelName);
	}
	
	[Fact]
	public void QuitGameQuits () {
		Begin();
		bool quit = false;
		Action quitting = () => quit = true;
		Application.quitting += quitting;
		Play("click Menu QuitGame");
		Application.quitting -= quitting;
		Assert.True(quit);
	}
	
	[Fact]
	public void KeyboardDrives () {
		Begin(0, true);
		Play("click Menu GoLevel 1", "axis Vertical 1", "wait 1");
		CarController car = Car();
		Assert.True(car.speed > 0 && car.transform.position.z > 0);
		
		// While still going forward, reverse input is expected to brake with zero throttle and
		// show the lights; two seconds later the car should be reversing at full reverse throttle.
		Play("axis Vertical -1", "wait 0.1");
		Assert.True(car.speed > 0 && car.brakeInput == 1 && car.throttleInput == 0);
		Assert.True(Shown("lights"));
		Play("wait 2");
		Assert.True(car.speed < 0 && car.throttleInput == -1);
		
		Play("axis Vertical 1", "wait 0.1");
		Assert.True(car.speed < 0 && car.brakeInput == 1 && car.throttleInput == 0);
		Assert.False(Shown("lights"));
		
		// Jump is expected to drive the handbrake; steering at speed turns the car, since the turn
		// scales with the distance driven.
		Play("axis Jump 1", "axis Horizontal 1", "wait 0.1");
		Assert.Equal(1, car.handbrakeInput);
		Assert.True(Shown("lights"));
		Assert.NotEqual(0, car.transform.eulerAngles.y);
		// Input axes are static and would carry over into the next test.
		Play("axis Vertical 0", "axis Jump 0", "axis Horizontal 0");
	}
	
	[Fact]
	public void TouchDrives () {
		Level(1);
		Play("click Car SetVertical 1", "wait 1");
		CarController car = Car();
		Assert.True(car.speed > 0);
		
		Play("click Car SetHorizontal 1", "wait 0.04");
		// After two 0.02 s frames, steering is expected to be only part of the way towards 1.
		Assert.True(car.steerInput > 0 && car.steerInput < 0.2f);
		
		float speed = car.speed;
		Play("click Car SetInputs", "wait 0.5");
		// With no argument, throttle and brake are expected to drop to 0, so only drag slows the
		// car.
		Assert.True(car.speed > 0 && car.speed < speed && car.throttleInput == 0 && car.brakeInput == 0);
		
		Play("click Car SetLights true", "click Car OpenFar");
		Assert.True(Shown("lights") && Shown("fars"));
		Play("click Car OpenFar");
		Assert.False(Shown("fars"));
	}
	
	[Fact]
	public void CountdownRunsOutToTimesUp () {
		Level(1);
		Assert.Equal("30.0", Text("countDownText"));
		Play("wait 1.1");
		// 1.1 seconds is 55 frames, and the expected text drops by a tenth.
		Assert.Equal("29.9", Text("countDownText"));
		
		// Thirty-one more seconds run the countdown out, and the failed clip is printed from
		// Destination's AudioSource.
		Assert.Contains("Destination: failed", Printed(() => Play("wait 31")));
		Assert.Equal("- Time's Up -", Text("commonsText"));
		Assert.True(Shown("failedScreen"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(GameObject.Find("Car").GetComponent<AudioSource>().isPlaying);
	}
	
	[Fact]
	public void ParkingCompletesAndUnlocksTheNextLevel () {
		Level(1);
		Park();
		Play("wait 1.2");
		string countdown = Text("countDownText");
		Play("wait 1.2");
		// The countdown is expected to hold still while all four wheels are in the spot.
		Assert.Equal(countdown, Text("countDownText"));
		Play("wait 1.2");
		// After 3.6 seconds of parking in total, the level completes and stores level 2 as
		// unlocked.
		Assert.Equal("- Completed -", Text("commonsText"));
		Assert.True(Shown("completeScreen"));
		Assert.Equal(2, PlayerPrefs.GetInt("AppParkIt"));
	}
	
	[Fact]
	public void ParkingCompletesNothingElse () {
		// With 3 already unlocked, completing level 1 must leave the stored value at 3.
		Level(1, 3);
		Park();
		Play("wait 3.6");
		Assert.Equal("- Completed -", Text("commonsText"));
		Assert.Equal(3, PlayerPrefs.GetInt("AppParkIt"));
		
		Level(1);
		Park();
		// Leaving the spot after half a second is expected to cancel the parking.
		Play("wait 0.5", "exit Player", "wait 3.6");
		Assert.False(Shown("completeScreen"));
		
		Level(1);
		Play("enter Player", "enter Player", "enter Player", "enter Cone", "wait 3.6");
		Assert.False(Shown("completeScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("AppParkIt"));
	}
	
	[Fact]
	public void EscapePausesAndResumes () {
		Level(1);
		// Pausing sets timeScale to 0, which makes Frame's deltaTime 0 and skips FixedUpdate, so
		// the countdown text should not change.
		Play("wait 1.5", "key escape", "wait 0.02");
		string countdown = Text("countDownText");
		Play("wait 1");
		Assert.Equal(countdown, Text("countDownText"));
		Assert.True(Shown("pausedScreen") && Shown("commons"));
		Assert.False(Shown("controllers"));
		Assert.Equal(0, Time.timeScale);
		
		Play("key escape", "wait 0.02");
		Assert.False(Shown("pausedScreen"));
		Assert.True(Shown("controllers"));
		Assert.Equal(1, Time.timeScale);
	}
	
	[Fact]
	public void CrashEmptiesHealthOnce () {
		Level(1);
		Image health = GameObject.Find("health").GetComponent<Image>();
		// The string "6" is converted to the parameter's type, and health is expected to drop to
		// 0.6.
		Play("click Destination ReduceHealth 6");
		Assert.Equal(0.6f, health.fillAmount, 3);
		// A finish on level 1 shows no interstitial.
		Assert.DoesNotContain("[ad]", Printed(() => Play("click Destination ReduceHealth 9", "wait 1.1")));
		Assert.Equal("- Crashed -", Text("commonsText"));
		Assert.True(Shown("failedScreen"));
		
		// A crash that has already happened is not expected to play the failed sound again.
		Assert.DoesNotContain("Destination: failed", Printed(() => Play("click Destination ReduceHealth 3", "wait 1.1")));
		
		// A crash while parking ends the parking: no unlock, and a resume shows no complete screen.
		Level(1);
		Park();
		// Pausing and resuming after the crash must not bring parking back.
		Play("wait 2", "click Destination ReduceHealth 15", "wait 3", "key escape", "wait 0.02", "key escape", "wait 2");
		Assert.False(Shown("completeScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("AppParkIt"));
	}
	
	[Fact]
	public void FinishShowsAnInterstitialFromLevelTwo () {
		Level(2);
		Assert.Contains("shown", Printed(() => Play("click Destination ReduceHealth 15", "wait 1.1")));
		
		Ads copy = new GameObject("Ads").AddComponent<Ads>();
		// A second Ads is expected to destroy its own script, so the copy compares equal to null
		// while Ads.obje keeps the first.
		Assert.True(copy == null && Ads.obje != null);
		
		// An ad that failed to load is released by the next finish, which shows its own ad once.
		Level(2);
		// With offline set, every later load fails, so this finish has no ad to show.
		InterstitialAd.offline = true;
		Assert.DoesNotContain("shown", Printed(() => Play("click Destination ReduceHealth 15", "wait 1.1")));
		Level(2);
		string printed = Printed(() => Play("click Destination ReduceHealth 15", "wait 1.1"));
		Assert.Contains("destroyed", printed);
		// Exactly one line ends in " shown": the ad that failed to load is destroyed, not shown.
		Assert.Single(printed.Split('\n'), line => line.EndsWith(" shown"));
	}
	
	[Fact]
	public void NextLevelLoadsTheFollowingLevelOrTheMenu () {
		Level(3);
		Play("click Destination NextLevel");
		Assert.Equal("level4", Application.loadedLevelName);
		// NextLevel is also expected to store the level it loads as the last one played.
		Assert.Equal(4, PlayerPrefs.GetInt("AppParkItLast"));
		
		Level(20);
		// Level 20 has no following level in the build order, so NextLevel is expected to go back
		// to the menu.
		Play("click Destination NextLevel");
		Assert.Equal("0Main", Application.loadedLevelName);
	}
	
	[Fact]
	public void SoundAndStoreButtons () {
		Level(1);
		Play("click UI SetSound");
		// SetSound is expected to mute the listener and show the soundX marker.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(Shown("soundX"));
		
		// Restarting from pause is expected to reload level1 with timeScale back at 1; the marker
		// is shown again because the volume is static.
		Play("key escape", "wait 0.02", "click UI RestartGame", "wait 0.02");
		Assert.Equal("level1", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Shown("soundX"));
		
		Play("click UI SetSound");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(Shown("soundX"));
		
		// The argument picks between a store search page and a single app's details page.
		string store = Printed(() => Play("click UI OpenStore true", "click UI OpenStore false"));
		Assert.Contains("[open] market://search?q=", store);
		Assert.Contains("[open] market://details?id=", store);
		
		Play("click UI LoadLevel 0Main");
		Assert.Equal("0Main", Application.loadedLevelName);
	}
}
