using UnityEngine;

/// <summary>
/// Shakes the camera around the pose captured when Shake() was called; the shake stops, and the
/// camera is put back in that pose, once intensity falls to zero or below.
/// </summary>
public class CamShake : MonoBehaviour {
	Vector3 originPosition;
	Quaternion originRotation;
	public float shake_decay;
	public float shake_intensity;


	// Update is called once per frame
	void Update () {

		if (shake_intensity > 0) {
			transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion (
				originRotation.x + Random.Range (-shake_intensity, shake_intensity) * .2f,
				originRotation.y + Random.Range (-shake_intensity, shake_intensity) * .2f,
				originRotation.z + Random.Range (-shake_intensity, shake_intensity) * .2f,
				originRotation.w + Random.Range (-shake_intensity, shake_intensity) * .2f);
			// Decay is per frame, not per second, so the shake length depends on frame rate: 0.08
			// / 0.0025 = 32 frames.
			shake_intensity -= shake_decay;
			// Once the shake has died out, the camera goes back to the captured pose.
			if (shake_intensity <= 0) {
				transform.position = originPosition;
				transform.rotation = originRotation;
			}
		} 
	}

	/// <summary>
	/// Records the current pose as the rest pose, so call it while the camera is at rest.
	/// </summary>
	public void Shake() {
		originPosition = transform.position;
		originRotation = transform.rotation;
		shake_intensity = .08f;
		shake_decay = 0.0025f;
	}
}
