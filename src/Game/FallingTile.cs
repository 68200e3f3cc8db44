/*
 * A tile that falls away after a collision. While a fall is pending, further collisions queue
 * nothing more. Each collision also queues every tile in its TileGroup, and each of those must
 * carry a FallingTile. StartFall moves the tile along fallDir at fallSpeed every frame and
 * destroys it after destroyDelay.
 */
using System.Collections;
using TELVEREN.Foundation;
using UnityEngine;

namespace TELVEREN.Game
{
    public class FallingTile : MonoBehaviour
    {
        #region things needed to be played with
        [SerializeField]
        private float destroyDelay;

        [SerializeField]
        private float fallDelay;

        [SerializeField]
        private float fallSpeed;

        [SerializeField]
        private Vector3 fallDir;
        #endregion

        [SerializeField]
        private TileGroup tileGroup;

        public void StartDelayedFall()
        {
            if (IsInvoking("StartFall"))
            {
                return;
            }
            Invoke("StartFall", fallDelay);
        }
        
        
        private void OnCollisionEnter()
        {
            Log.Trace("Collide with falling tile.");

            StartDelayedFall();

            if (tileGroup == null)
            {
                return;
            }

            foreach (var tile in tileGroup.Tiles)
            {
                // GetComponent returns null for a tile without FallingTile, which would throw
                // here.
                tile.GetComponent<FallingTile>().StartDelayedFall();
            }
        }

        private void StartFall()
        {
            StartCoroutine(FallOverTime());
            Invoke("SelfDestroy", destroyDelay);
        }

        private IEnumerator FallOverTime()
        {
            while (true)
            {
                // The loop runs until the object is destroyed, which ends the coroutines running
                // on it.
                transform.position += fallDir.normalized * fallSpeed * Time.deltaTime;

                yield return null;
            }
        }

        private void SelfDestroy()
        {
            StopCoroutine(FallOverTime());
            Destroy(gameObject);
        }
    }
}
