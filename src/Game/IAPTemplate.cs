/*
 * Drives one purchasable product button. Purchase asks the shared IAPHandler to buy the serialized
 * product ID, unless an ObscuredPrefs key named by that ID already marks it as bought.
 * HandleOnPurchaseResult, subscribed in Start, grants the product when a success for the same ID
 * arrives. Granting writes the product key, sets a key for every entry in the product's unlocks
 * list, adds its gold_multiplier to the saved income multiplier, and then shows the purchased
 * marker.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using UnityEngine.UI;

namespace TELVEREN.Game
{
    public class IAPTemplate : MonoBehaviour
    {
        [SerializeField]
        string productID;

        [SerializeField]
        Text description;

        [SerializeField]
        GameObject purchased;

        public void Purchase()
        {
            if(ObscuredPrefs.HasKey(productID))
            {
                Log.Trace("Already purchased product {0}.", productID);
                return;
            }

            IAPHandler.I.BuyProductID(productID);
        }
        
        /// <summary>
        /// Every template hears every result, so the ID check stops one purchase from being granted
        /// by other templates; the HasKey check stops a repeated success from adding the multiplier
        /// twice.
        /// </summary>
        void HandleOnPurchaseResult(bool result, string productID)
        {
            if (!result)
            {
                return;
            }

            if(productID != this.productID)
            {
                return;
            }

            if (ObscuredPrefs.HasKey(productID))
            {
                Log.Trace("Already purchased product {0}.", productID);
                return;
            }

            Log.Trace("Purchased {0} successfully.", productID);


            // Written first, so the HasKey checks in Purchase, this handler and UpdateControls all
            // treat the product as owned from now on.
            ObscuredPrefs.SetBool(productID, true);

            Dbase config = ConfigManager.I.GetConfig("IAP");
            Dbase facingConfig = config.QueryDbase(this.productID);
            object[] unlocks = facingConfig.QueryArray("unlocks");


            foreach(string unlock in unlocks)
            {
                ObscuredPrefs.SetBool(unlock, true);
            }

            // If SaveData.GetIncomeMultiplier returns 2 and gold_multiplier is 3, then 5 is
            // stored.
            int goldMultiplier = facingConfig.QueryInt("gold_multiplier");

            int oldMultiplier = SaveData.GetIncomeMultiplier();

            ObscuredPrefs.SetInt(SaveData.INCOME_MULTIPLIER, oldMultiplier + goldMultiplier);

            Log.Trace("New gold multiplier is {0}x.", oldMultiplier + goldMultiplier);
            
            UpdateControls();
        }

        void OnEnable()
        {
            Dbase config = ConfigManager.I.GetConfig("IAP");
            Dbase facingConfig = config.QueryDbase(this.productID);
            // description holds a locale code, which UITools.Text turns into the shown text.
            int descriptionKey = facingConfig.QueryInt("description");
            
            description.text = UITools.Text(descriptionKey);
        }

        void Start()
        {
            // Needs IAPHandler.I to exist already; OnDestroy removes the handler again, so a
            // destroyed template is not called.
            IAPHandler.I.OnPurchaseResult += HandleOnPurchaseResult;
            
            UpdateControls();
        }

        void OnDestroy()
        {
            IAPHandler.I.OnPurchaseResult -= HandleOnPurchaseResult;
        }

        void UpdateControls()
        {
            bool hasPurchased = ObscuredPrefs.HasKey(productID);

            purchased.SetActive(hasPurchased);
        }
    }
}
