// The game's scenes, built as their scene files would be: the build order, and a method a scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	
	static bool keyboard;	// Drive with CarInput instead of CarInputMobile
	/// <summary>
	/// The current level's four wheel colliders, read by Touching and replaced each time a level is
	/// built.
	/// </summary>
	static Collider[] wheels;
	
	public static void Setup (bool keyboard) {
		Scenes.keyboard = keyboard;
		// Index 0 is the menu and level1 to level20 follow at indexes 1 to 20, so
		// Application.loadedLevel equals the level number.
		Engine.scenes = new[] { "0Main" }.Concat(Enumerable.Range(1, 20).Select(i => "level" + i)).ToArray();
		// Application.LoadLevel calls this after destroying the previous scene's unkept objects;
		// every name other than 0Main gets the same level layout.
		Engine.build = name => {
			if (name == "0Main") {
				Menu();
			}
			else {
				Level();
			}
		};
	}
	
	/// <summary>
	/// A panel counts as shown only while it is active, because GameObject.Find skips inactive
	/// objects.
	/// </summary>
	static GameObject Panel (string name, bool active) {
		GameObject panel = new GameObject(name);
		panel.SetActive(active);
		return panel;
	}
	
	public static void Menu () {
		new GameObject("Ads").AddComponent<Ads>();
		GameObject menu = new GameObject("Menu");
		menu.AddComponent<AudioSource>();
		Main main = menu.AddComponent<Main>();
		main.main = Panel("main", true);
		main.levels = Panel("levels", false);
		// Indexes 0 to 20 make 21 buttons, so button i matches level i; Program.State reads
		// buttons 1 to 20.
		main.levelButtons = Enumerable.Range(0, 21).Select(i => new GameObject("button" + i).AddComponent<Button>()).ToArray();
		menu.AddComponent<RateSound>().soundX = new GameObject("soundX");
	}
	
	public static void Level () {
		GameObject car = new GameObject("Car");
		car.AddComponent<CarController>();
		CarInput keys = car.AddComponent<CarInput>();
		CarInputMobile touch = car.AddComponent<CarInputMobile>();
		// Both input scripts share one lights object; only the touch input gets fars.
		keys.lights = touch.lights = Panel("lights", false);
		touch.fars = Panel("fars", false);
		// AddComponent has already run OnEnable on both scripts, so switching one off here runs
		// its OnDisable.
		keys.enabled = keyboard;
		touch.enabled = !keyboard;
		car.AddComponent<AudioSource>();
		
		wheels = new Collider[4];
		for (int i = 0; i < 4; i++) {
			wheels[i] = new GameObject("wheel" + i).AddComponent<Collider>();
			// The Player tag lets Touching return a wheel. Array.Find takes the first match, so
			// every Player contact passes wheel0.
			wheels[i].gameObject.tag = "Player";
		}
		
		GameObject spot = new GameObject("Destination");
		spot.AddComponent<AudioSource>();
		Destination destination = spot.AddComponent<Destination>();
		// The tests expect this to appear as "30.0" right after the level starts.
		destination.countdown = 30;
		// CarAudio plays the car's AudioSource as soon as it is added, so it has to come after
		// that source is added above.
		destination.carSound = car.AddComponent<CarAudio>();
		destination.carMobile = touch;
		destination.commonsText = new GameObject("commonsText").AddComponent<Text>();
		destination.countDownText = new GameObject("countDownText").AddComponent<Text>();
		destination.healthSlider = new GameObject("health").AddComponent<Image>();
		destination.controllers = Panel("controllers", true);
		destination.parkingText = Panel("parkingText", false);
		destination.commons = Panel("commons", false);
		destination.pausedScreen = Panel("pausedScreen", false);
		destination.completeScreen = Panel("completeScreen", false);
		destination.failedScreen = Panel("failedScreen", false);
		// PlayOneShot prints the clip's name, and the tests look for "failed" in that output.
		destination.sounds = new[] { new AudioClip { name = "park" }, new AudioClip { name = "failed" } };
		
		GameObject ui = new GameObject("UI");
		ui.AddComponent<AudioSource>();
		ui.AddComponent<RateSound>().soundX = new GameObject("soundX");
	}
	
	// A collider with that tag: a wheel of the car for "Player", else another object.
	public static Collider Touching (string tag) {
		Collider wheel = Array.Find(wheels, w => w.CompareTag(tag));
		if (wheel != null) {
			return wheel;
		}
		// Every call for another tag creates a new active object, which lasts until the next scene
		// load destroys it.
		GameObject other = new GameObject(tag);
		other.tag = tag;
		return other.AddComponent<Collider>();
	}
}
