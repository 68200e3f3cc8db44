/*
 * Once the number of open scenes reaches the cap, scans loaded scenes whose first root object is
 * named Island and removes those the ball has passed by at least the remove distance: the island
 * root is destroyed and its scene is merged into the active scene.
 */
using UnityEngine;
using System.Collections.Generic;
using TELVEREN.Foundation;
using UnityEngine.SceneManagement;

namespace TELVEREN.Game {
	public class EndlessLevelCleaner : MonoBehaviour {
		[SerializeField] float removeDistance;
		[SerializeField] int maxSceneCount = 14;

		void Update () {
			int sceneCount = SceneManager.sceneCount;
			if (sceneCount < maxSceneCount) return;
			
			var removal = new List<Scene> (SceneManager.sceneCount - maxSceneCount);
			for (int i = 0; i < sceneCount; i++) {
				Scene scene = SceneManager.GetSceneAt (i);
				if (!scene.isLoaded) continue;

				GameObject[] rootObjects = scene.GetRootGameObjects ();
				GameObject island = rootObjects [0];
				if (island.name != "Island") continue;
				
				// Islands still ahead of the ball give a negative difference and are kept.
				float diff = GameLevel.Ball.position.z - island.transform.position.z;
				if (diff < 0) continue;
				if (diff < removeDistance) continue;
				
				Destroy (island);
				removal.Add (scene);
				Log.Trace ("Unloading scene {0}.", scene.name);
			}

			foreach (Scene scene in removal) {
				SceneManager.MergeScenes (scene, SceneManager.GetActiveScene ());
			}
		}
	}
}
