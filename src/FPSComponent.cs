/*
 * Measures the frame rate every frequency seconds in an endless coroutine and stores 70 divided by
 * that rate.
 */
using UnityEngine;
using System.Collections;

public class FPSComponent : MonoBehaviour
{
	public float frequency = 0.5f;
	public int FramesPerSec { get; protected set; }

	void Start ()
	{
		StartCoroutine(FPS());
	}

	IEnumerator FPS()
	{
		for(;;){
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;

			// For example, 30 frames in 0.5 s gives 60, and 70 / 60 stores 1 by integer division.
			// A reading of 0 is skipped.
			int measuredFps = Mathf.RoundToInt (frameCount / timeSpan);

			if (measuredFps != 0) {
				FramesPerSec = 70 / measuredFps;

			}

		}
	}



}
