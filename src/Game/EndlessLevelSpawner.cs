/*
 * Keeps the island loader fed with batches of randomly chosen scene names: at start, and on any
 * frame the ball's z is within the spawn distance of the loader's current end, a new batch is
 * filled and loaded, but only once the previous batch has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using TELVEREN.Foundation;
using UnityEngine.SceneManagement;

namespace TELVEREN.Game {
	public class EndlessLevelSpawner : MonoBehaviour {
		[SerializeField] IslandLoader loader;

		[SerializeField] string[] seeds;
		[SerializeField] float spawnDistance;
		[SerializeField] int spawnCount;

		void Start ()
		{
			SpawnIslandsIntoLoader ();
		}

		void Update ()
		{
			float diff = Mathf.Abs (GameLevel.Ball.position.z - loader.CurrentZ);
			if (diff > spawnDistance) return;

			SpawnIslandsIntoLoader ();
		}

		void SpawnIslandsIntoLoader ()
		{
			if (!loader.Finished) return;
			
			var islands = new List<string> (spawnCount);
			int count = seeds.Length;
			for (int i = 0; i < spawnCount; i++) {
				// Nothing prevents the same seed being picked more than once in a batch.
				int idx = Utils.Range (count);
				string seed = seeds [idx];
				islands.Add (seed);
			}
			
			loader.SetIslands (islands);
			loader.StartLoading ();
			Log.Trace ("Spawned islands into loader.");
		}
	}
}
