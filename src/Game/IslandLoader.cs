/*
 * Loads a batch of island scenes additively and lays them end to end along z. StartLoading queues
 * one async load per name. Update waits for the oldest load, places that island at the running z
 * and advances z by the island's length, handling at most one island per frame. Finished turns
 * true on the frame after the queue empties. currentZ is not reset between batches, so each new
 * batch continues where the last one ended.
 */
using TELVEREN.Foundation;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TELVEREN.Game
{
    public class IslandLoader : MonoBehaviour
    {
        [SerializeField] float startZ = -9;

        [SerializeField] List<string> islands;

        bool finished;

        public bool Finished
        {
            get { return finished; }
        }

        int currentIdx;
        float currentZ;
        public float StartZ
        {
            get { return startZ; }
        }

        public float CurrentZ
        {
            get { return currentZ; }
        }

        public List<string> Islands
        {
            get { return islands; }
        }

        public void SetIslands (List<string> islands)
        {
            this.islands = islands;
        }

        public void StartLoading ()
        {
            currentIdx = 0;
            finished = false;

            loadings = new Queue<AsyncOperation> (islands.Count);
            for (int i = 0; i < islands.Count; i++) {
                // Load scene
                AsyncOperation loading = SceneManager.LoadSceneAsync (islands [i], LoadSceneMode.Additive);
                loadings.Enqueue (loading);
            }
        }

        Queue<AsyncOperation> loadings;

        void Awake ()
        {
            currentZ = startZ;
            StartLoading ();
        }

        void Update ()
        {
            if (finished) return;

            if (loadings.Count == 0) {
                finished = true;
                return;
            }

            AsyncOperation loading = loadings.Peek ();
            if (!loading.isDone) return;

            // Assumes the batch's scenes are the last ones in the scene list, in load order: with
            // 5 scenes, a batch of 3 and currentIdx 0, this reads index 2.
            Scene scene = SceneManager.GetSceneAt (SceneManager.sceneCount - islands.Count + currentIdx);
            GameObject[] rootObjects = scene.GetRootGameObjects ();
            GameObject island = rootObjects [0];
            IslandLength length = island.GetComponent<IslandLength> ();
            float regionLength = length.Length;
            length.SetPosition (currentZ);
            currentZ += regionLength;
            currentIdx++;
            loadings.Dequeue ();
        }
    }
}
