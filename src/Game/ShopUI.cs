/*
 * Runs the ball shop screen. Start builds one entry per Balls config key from template, inserts an
 * ad entry before every adInterval-th ball, and shows the saved big-coin and gold counts. WatchAd
 * shows a Unity Ads video. Only when the video finishes does it add a gold reward computed from
 * the AdConfig base and the ad watch count, refresh the ad entries and animate the gold label
 * after goldAnimDelay. Gold changes announced through PlayerProperties.OnGoldChange also animate
 * the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace TELVEREN.Game
{
    public class ShopUI : MonoBehaviour
    {
        [SerializeField]
        Text bigCoinCount;

        [SerializeField]
        Text goldCount;

        [SerializeField]
        GameObject template;

        [SerializeField]
        GameObject grid;

        [SerializeField]
        GameObject adTemplate;

        /// <summary>
        /// Balls between ad entries; with 12, ad entries appear before balls 0, 12, 24 and so on.
        /// </summary>
        [SerializeField]
        int adInterval = 12;

        [SerializeField]
        float goldAnimDelay = 0.5f;

        public void WatchAd()
        {
            if(!AdvertisementCommon.IsAdvertisementReady())
            {
                ConfirmWindow.StartConfirm(UITools.Text(12));
                return;
            }

            Log.Trace("Watch ad.");
            
            ShowOptions adOptions = new ShowOptions();

            adOptions.resultCallback = delegate(ShowResult result)
            {
                Log.Trace("Show unity ads result: {0}.", result);

                switch(result)
                {
                    case ShowResult.Failed:
                        break;
                    
                    case ShowResult.Skipped:
                        break;
                        
                    case ShowResult.Finished:

                        // The count feeds Formula.CalculateAdGold and stops increasing once it
                        // reaches 100.
                        int adWatchCount = ObscuredPrefs.GetInt("ad_watch_count");

                        Dbase config = ConfigManager.I.GetConfig("AdConfig");

                        int baseReward = config.QueryInt("gold_reward");

                        int reward = Formula.CalculateAdGold(baseReward, adWatchCount);

                        int currentGold = ObscuredPrefs.GetInt("gold");

                        ObscuredPrefs.SetInt("gold", currentGold + reward);

                        if(adWatchCount < 100)
                        {
                            adWatchCount++;

                            ObscuredPrefs.SetInt("ad_watch_count", adWatchCount);
                        }

                        // Every ad entry under this shop is refreshed after the new gold and count
                        // are saved.
                        BallShopAdTemplate[] adtemplates = this.GetComponentsInChildren<BallShopAdTemplate>();

                        foreach(BallShopAdTemplate t in adtemplates)
                        {
                            t.UpdateControl();
                        }

                        // Invoke finds UpdateControlsWithAnim by name after goldAnimDelay seconds,
                        // so renaming that method silently breaks this call.
                        Invoke("UpdateControlsWithAnim", goldAnimDelay);

                        break;
                }
            };


            Advertisement.Show(null, adOptions);
        }
        
        void Awake()
        {
            // Subscribed in Awake and removed in OnDestroy, so the static event stops calling this
            // shop once it is destroyed.
            PlayerProperties.OnGoldChange += UpdateControlsWithAnim;
        }

        void Start()
        {   
            template.SetActive(true);
            adTemplate.SetActive(true);

            Dbase config = ConfigManager.I.GetConfig("Balls");

            ICollection<string> keys = config.Keys;

            int idx = 0;

            foreach(string key in keys)
            {
                GameObject go = null;

                if(idx % adInterval == 0)
                {
                    go = UITools.Instantiate(adTemplate, grid);
                }

                // go always ends up as the ball entry, so only ball entries get a
                // BallModelTemplate setup and a name; the ad entry is left as cloned.
                go = UITools.Instantiate(template, grid);

                BallModelTemplate ball = go.GetComponent<BallModelTemplate>();

                ball.SetBallID(key);

                go.name = string.Format("Ball_{0}", key);

                idx++;
            }


            template.SetActive(false);
            adTemplate.SetActive(false);
            
            bigCoinCount.text = ObscuredPrefs.GetInt("bigcoin").ToString();

            // The first display is set directly; later updates go through the animation.
            UpdateControls(false);
        }

        void OnDestroy()
        {
            PlayerProperties.OnGoldChange -= UpdateControlsWithAnim;
        }

        void UpdateControlsWithAnim()
        {
            UpdateControls(true);
        }

        /// <summary>
        /// With animation, the label counts from its displayed number to the saved gold, so it must
        /// already hold an integer.
        /// </summary>
        void UpdateControls(bool useAnim)
        {
            int gold = ObscuredPrefs.GetInt("gold");

            if(useAnim)
            {
                NumberIncrementAnim anim = goldCount.GetComponent<NumberIncrementAnim>();
                anim.StartIncrement(gold);
            }
            else
            {
                goldCount.text = gold.ToString();
            }
        }
    }
}
