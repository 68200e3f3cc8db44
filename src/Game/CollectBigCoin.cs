/*
 * A big coin whose collected state comes from a string of '0'/'1' flags, one per coin index, read
 * from PlayerProperties. Init takes the coin's index and switches the coin to the collected
 * material if its flag is '1'. On trigger, an already-collected coin gives plain gold and a "+N"
 * label. A new coin is added to the big-coin cache instead. Either way, the coin hides and its
 * sound plays.
 */
using UnityEngine;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
	public class CollectBigCoin : MonoBehaviour
	{
        [SerializeField]
        private TextMesh textMesh;

		[SerializeField]
		private GameObject bigCoinObject;

        [SerializeField]
        private MeshRenderer[] meshRenderers;

		[SerializeField]
		private Material collected;
		
		private int coinIdx;

        [SerializeField]
        private int goldAmount = 5;

        [SerializeField]
        private float disableDelay = 1f;

		public void Init(int idx)
		{
			// With no GameLevel, coinIdx stays 0.
			if (GameLevel.I == null)
			{
				return;
			}
			coinIdx = idx;
			string record = PlayerProperties.GetBigCoinRecord();
			char[] collectedFlags = record.ToCharArray();
			// The record needs at least idx+1 characters, or indexing throws.
			if (collectedFlags[coinIdx] == '1')
			{
				foreach (var renderer in meshRenderers)
				{
					renderer.material = collected;
				}
			}
		}

		private void OnTriggerEnter()
		{
			string record = PlayerProperties.GetBigCoinRecord();
			char[] collectedFlags = record.ToCharArray();
			if (collectedFlags[coinIdx] == '1')
			{
				Log.Trace("Big coin already collected.");
                
                PlayerProperties.AddToGoldCache(goldAmount, false);
                textMesh.text = string.Format("+{0}", goldAmount);
                textMesh.gameObject.SetActive(true);
                // DeactivateText is called by name after disableDelay seconds, so renaming it
                // breaks the hide.
                Invoke("DeactivateText", disableDelay);
			}
			else
			{
				PlayerProperties.AddToBigCoinCache(coinIdx);
				Log.Trace("Collecting big coin for first time.");
			}
			bigCoinObject.SetActive(false);
            GameLevel.SoundEffect.PlayBigCoinEffect();
        }

        private void DeactivateText()
        {
            textMesh.gameObject.SetActive(false);
        }
	}
}
