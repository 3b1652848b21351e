/*
 * Holds serializable values shown in the Unity inspector for distance, height, damping rates and
 * velocity following.
 */
using UnityEngine;

[System.Serializable]
public class CameraSmoothFollowSettings {
	public float distance = 10f;
	public float height = 5f;
	[Space(5)]
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	[Space(5)]
	public bool followVelocity = true;
	public float velocityDamping = 5f;
}
