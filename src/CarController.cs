using UnityEngine;

public class CarController : MonoBehaviour {
	
	// Drives the car from the inputs that CarInput.cs or CarInputMobile.cs set each FixedUpdate.
	
	public float speed;				// Signed forward speed, negative while going backwards
	public float steerInput;		// -1 (left) to 1 (right)
	public float throttleInput;		// -1 (backwards) to 1 (forward)
	public float brakeInput;		// 0 to 1
	public float handbrakeInput;	// 0 to 1
	
	private float maxSpeed = 15f;			// Top speed going forward
	private float maxReverseSpeed = 5f;		// Top speed going backwards
	private float acceleration = 6f;		// Speed gained per second at full throttle
	private float brakeForce = 12f;			// Speed lost per second at full brake
	private float handbrakeForce = 20f;		// Speed lost per second at full handbrake
	private float drag = 1f;				// Speed lost per second while coasting
	private float turnRate = 8f;			// Degrees turned per unit driven at full steer
	
	void FixedUpdate () {
		// Throttle accelerates either way; brake, handbrake and drag pull the speed towards standstill.
		speed = Mathf.Clamp(speed + throttleInput * acceleration * Time.deltaTime, -maxReverseSpeed, maxSpeed);
		float slowing = brakeInput * brakeForce + handbrakeInput * handbrakeForce;
		if (throttleInput == 0f) {
			slowing += drag;
		}
		speed = Mathf.MoveTowards(speed, 0f, slowing * Time.deltaTime);
		
		// The car turns with the distance it covers, so it can't turn standing still.
		float distance = speed * Time.deltaTime;
		transform.Rotate(0f, steerInput * turnRate * distance, 0f);
		transform.Translate(0f, 0f, distance);
	}
	
}
