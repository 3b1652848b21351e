using UnityEngine;

public class CarInput : MonoBehaviour {
	
	// Common script that manages car input. Uses CarController.cs too!
	
	private CarController target;	// The car controller script the input will send information too
	
	// Car lights (headlights and taillights)
	public GameObject lights;
	
	/// <summary>
	/// Re-fetched on every enable. A CarController must sit on the same GameObject, or target stays
	/// null.
	/// </summary>
	void OnEnable () {
		// When this script is enabled, this grabs the CarController script component attached to this game object and sets it as target
		target = GetComponent<CarController>();	
	}
	
	
	void FixedUpdate () {
		// Steer is clamped from -1 to 1, throttle, brake and handbrake from 0 to 1. Keyboard + joystick. Change this to whatever input system you want to use
		float steerInput = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
		// One axis is split into two non-negative parts, e.g. Vertical -0.6 gives forward 0 and
		// reverse 0.6.
		float forwardInput = Mathf.Clamp01(Input.GetAxis("Vertical"));
		float reverseInput = Mathf.Clamp01(-Input.GetAxis("Vertical"));
		float handbrakeInput = Mathf.Clamp01(Input.GetAxis("Jump"));
		
		// Sets the lights to inactive/active depending on if we are braking or not.
		if (reverseInput > 0.1f || handbrakeInput > 0.1f) {
			// Holding reverse lights these whether the car is braking or backing up.
			lights.SetActive(true);
		}
		else {
			lights.SetActive(false);
		}
		
		
		// If no branch below matches, both stay zero and the car coasts.
		float finalForwardInput = 0f;	// Used to set the final throttle value (go forward)
		float finalReverseInput = 0f;	// Used to set the final brake value (go backwards, or brake if we are going forwards)
		
		float forwardDeadzone = 0.1f;	// if forwardInput is smaller than the deadzone, we treat the input as if its zero.
		float reverseDeadzone = 0.1f;	// if reverseInput is smaller than the deadzone, we treat the input as if its zero.
		
		// If the car is going forward, we don't want to auto-accelerate backwards (this is to make it easier to keyboard controll, and torque a rear wheel drive car)
		if (target.speed > forwardDeadzone) {
			// Above 0.1 forward speed, the reverse key brakes instead of driving backwards.
			finalForwardInput = forwardInput;
			finalReverseInput = reverseInput;
		} // If we are pressing a backwards key and we are not going forward (defined by the deadzone), we throttle backwards
		else if (reverseInput > reverseDeadzone) {
			// Negative throttle drives backwards. This is reached only at speeds of 0.1 or less.
			finalForwardInput = -reverseInput;
			finalReverseInput = 0f;
		} // If we are pressing a forwards key
		else if (forwardInput > reverseDeadzone) {
			// If we are going backwards, we want to brake
			if (target.speed < -forwardDeadzone) {
			finalForwardInput = 0f;
			// When moving backwards faster than 0.1, the forward key brakes.
			finalReverseInput = forwardInput;
			}
			else {
			finalForwardInput = forwardInput;
			finalReverseInput = 0f;
			}
		}
		
		// Sets the relevant inputs of the car controller. Steer of the car controller is equal to steerInput, since it is clamped between -1 and 1
		target.steerInput = steerInput;		
		target.throttleInput = finalForwardInput;
		target.brakeInput = finalReverseInput;
		target.handbrakeInput = handbrakeInput;
	}
	
}
