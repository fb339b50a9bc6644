using UnityEngine;

/// <summary>
/// One age's background. It follows the camera by the parallax factor: 0 stays put, 1 moves with
/// the camera.
/// </summary>
public class BackgroundController : MonoBehaviour {

	public float parallax;

	public void move (float cameraX) {
		transform.position = new Vector3 (cameraX * parallax, transform.position.y, transform.position.z);
	}
}
