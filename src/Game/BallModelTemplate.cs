/*
 * Drives one ball entry in a purchase list. SetBallID loads the ball's unlock type, cost and
 * texture from the "Balls" config, then sets up its picture, cost icon, cost text and lock
 * overlay. TryPurchaseBall checks the player's balance, spends gold and writes an obscured pref
 * marking the ball bought, then UpdateControls refreshes the purchased marker. SetBallID must run
 * first, since the other methods read the ballID, unlockType and unlockCount it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using TELVEREN.Foundation;
using CodeStage.AntiCheat.ObscuredTypes;

namespace TELVEREN.Game
{
	public class BallModelTemplate : MonoBehaviour
	{
		[SerializeField]
		Text ballName;

		[SerializeField]
		Text unlockCountText;

		[SerializeField]
		Image purchaseIcon;

		[SerializeField]
		Image ballPicture;

		[SerializeField]
		GameObject purchased;

		[SerializeField]
		GameObject locked;

		[SerializeField]
		Sprite gemSprite;

		[SerializeField]
		Sprite medalSprite;

		string ballID;
		string unlockType;
		int unlockCount;

		public void TryPurchaseBall()
		{
			if (PlayerProperties.IsBallPurchased(ballID))
			{
				Log.Trace("Player already purchased ball {0}.", ballID);
				return;
			}

			if (GetCountFromPlayer() < unlockCount)
			{
				Log.Trace("Player does not have sufficient currency to purchase.");
				// Only gold balls show the confirm prompt when the player is short; other types
				// return silently.
				if (unlockType == "gold")
					ConfirmWindow.StartConfirm(UITools.Text(22));
				return;
			}

			// Only gold is spent here; any other type asserts and returns before the ball is saved
			// as purchased.
			switch (unlockType)
			{
				case "gold":
					PlayerProperties.SpendGold(unlockCount);
					break;
				default:
					Log.Assert(false);
					return;
			}

			var key = SaveData.BALL_KEY(ballID);
			ObscuredPrefs.SetString(key, "1");

			UpdateControls();
		}

		public void SetBallID(string ballID)
		{
			this.ballID = ballID;
			var ballConfig = ConfigManager.I.GetConfig("Balls");
			var ballData = ballConfig.QueryDbase(this.ballID);
			unlockCount = ballData.QueryInt("count");
			unlockType = ballData.QueryString("unlock_type");

			if (ballName != null)
				ballName.text = this.ballID;

			var texture = ballData.QueryString("texture");
			ballPicture.sprite = SpriteList.GetSprite(texture);

			UpdateControls();

			switch (unlockType)
			{
				case "gold":
					locked.SetActive(false);
					purchaseIcon.sprite = gemSprite;
					unlockCountText.text = unlockCount.ToString();
					break;
				case "big_coin":
					// With 3 big coins against a cost of 5 the lock overlay is shown.
					locked.SetActive(GetCountFromPlayer() < unlockCount);
					purchaseIcon.sprite = medalSprite;
					unlockCountText.text = string.Format("{0}", unlockCount);
					break;
				default:
					locked.SetActive(false);
					purchaseIcon.sprite = null;
					break;
			}
		}

		int GetCountFromPlayer()
		{
			switch (unlockType)
			{
				case "gold":
					return ObscuredPrefs.GetInt("gold");

				case "big_coin":
					return ObscuredPrefs.GetInt("bigcoin");

				// Unknown unlock types report a balance of zero.
				default:
					Log.Assert(false);
					return 0;
			}
		}

		void UpdateControls()
		{
			var purchased = PlayerProperties.IsBallPurchased(ballID);

			this.purchased.SetActive(purchased);
			unlockCountText.gameObject.SetActive(!purchased);
			purchaseIcon.gameObject.SetActive(!purchased);
		}
	}
}
