using UnityEngine;

public class CarInputMobile : MonoBehaviour {
	
	// Common script that manages the input for mobile. Uses CarController.cs too!
	
	private CarController target;	// Handles the car controller the input will send information too

	
	// UI Elements
	public GameObject lights;	// Car lights (mainlights and taillights)
	public GameObject fars;		// Car fars (additional lights towards the front). 
	
	// Inputs
	private float steerInput, steerInputMax;	// Horizontal input floats
	private float forwardInput, reverseInput;	// Forward input is the throttle, reverseInput is the brake
	private bool farOpen;						// Are the fars open?


	/// <summary>
	/// target is first read in FixedUpdate, which Unity runs only after Start.
	/// </summary>
	void Start () {
		// The car controller script in the car
		target = GetComponent<CarController>();		
	}

	public void SetInputs () {

		// Only the targets are reset, so steerInput eases back to zero through Update.
		steerInputMax = forwardInput = reverseInput = 0;
	}


	/// <summary>
	/// Each frame closes deltaTime*4 of the gap, about 6.7% at 60 fps, so steering ramps instead of
	/// jumping.
	/// </summary>
	void Update () {
		// Steers towards max steer input
		steerInput = Mathf.Lerp(steerInput, steerInputMax, Time.deltaTime * 4);
		
	}
	
	
	
	void FixedUpdate(){

		float finalForwardInput = 0f;	// Handles the final throttle input
		float finalReverseInput = 0f;	// Handles the final brake input
		float forwardDeadzone = 0.1f;	// if forwardInput is smaller than the deadzone, we treat the input as if its zero.
		float reverseDeadzone = 0.1f;	// if reverseInput is smaller than the deadzone, we treat the input as if its zero.
		
		// If the car is going forward, we don't want to auto-accelerate backwards (this is to make it easier to keyboard controll, and torque a rear wheel drive car)
		if (target.speed > forwardDeadzone) {
			// Same speed-dependent mapping as the keyboard script. Above 0.1 forward speed,
			// reverse brakes.
			finalForwardInput = forwardInput;
			finalReverseInput = reverseInput;
		} // If we are pressing a backwards key and we are not going forward (defined by the deadzone), we throttle backwards
		else if (reverseInput > reverseDeadzone) {
			// Negative throttle drives backwards.
			finalForwardInput = -reverseInput;
			finalReverseInput = 0f;
		} // If we are pressing a forwards key
		else if (forwardInput > reverseDeadzone) {
			// If we are going backwards, we want to brake
			if (target.speed < -forwardDeadzone) {
				finalForwardInput = 0f;
				finalReverseInput = forwardInput;
			}
			else {
				finalForwardInput = forwardInput;
				finalReverseInput = 0f;
			}
		}
		
		// Sets the relevant inputs of the car controller
		target.steerInput = steerInput;		
		target.throttleInput = finalForwardInput;
		target.brakeInput = finalReverseInput;
		
	}

	/// <summary>
	/// Stored as the target that Update eases steerInput toward.
	/// </summary>
	public void SetHorizontal (float f) {
		// Max steer input from the UI slider
		steerInputMax = f;
	}

	public void SetVertical (float f) {
		// Sets the forward/reverse inputs
		forwardInput = Mathf.Clamp01(f);
		// For example, f = -0.5 gives forward 0 and reverse 0.5. Values beyond ±1 are capped.
		reverseInput = Mathf.Clamp01(-f);

	}
	public void SetLights(bool b){
		// Sets the lights on/off depending on b
		lights.SetActive(b);
	}
	/// <summary>
	/// farOpen starts false, so the first call activates the fars.
	/// </summary>
	public void OpenFar (){
		// Opens the fars using farOpen
		farOpen = !farOpen;
		fars.SetActive(farOpen);
	}

}
