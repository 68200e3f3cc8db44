using UnityEngine;
using UnityEngine.UI;
using TELVEREN.Foundation;

namespace TELVEREN.Game
{
	// Replaces the sprite of the UGUI image on this object with the one for the current locale
	[RequireComponent(typeof(Image))]
	public class LocaleImageReplace : MonoBehaviour
	{
		[SerializeField]
		Sprite english;

		[SerializeField]
		Sprite cnSimplified;

		[SerializeField]
		Sprite cnTraditional;

		// Locate the component to replace image
		// Slam sprite to the right image for current locale
		void Start()
		{
			var img = GetComponent<Image>();

			// Runs once from Start, so a later locale change leaves the sprite as is. Unrecognised
			// locales fall back to English.
			switch (LocaleLoader.CurrentLocale)
			{
				case "ChineseSimplified":
					img.sprite = cnSimplified;
					break;
				case "ChineseTraditional":
					img.sprite = cnTraditional;
					break;
				case "English":
					img.sprite = english;
					break;
				default:
					img.sprite = english;
					break;
			}
		}

	}

}
