using System.Collections;
using System.Collections.Generic;
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
	/// <summary>
	/// This class implements the behaviour of camera slide when the ball collides with some buildings.
	/// </summary>
	public class CameraSlide
	{
		/// <summary>
		/// Moves the camera toward resultZ on unscaled time, so it still runs while the game is
		/// paused.
		/// </summary>
		public static IEnumerator CameraSlideOverTime(float resultZ, float factor)
		{
			CameraXPosition camera = GameLevel.CameraControl;
			// The lerp only approaches the target, so the loop ends within 0.01 units of it.
			while (Mathf.Abs(resultZ - camera.transform.position.z) > 0.01f)
			{
				Vector3 pos = camera.transform.position;
				pos.z = resultZ;
				camera.transform.position = Vector3.Lerp(camera.transform.position, pos, Time.unscaledDeltaTime * factor);
				yield return null;
			}
			Log.Trace("Finished camera slide over time.");
		}
	}
}
