/*
 * Builds the level-select screen from the GameLevels config. Levels are split, in config key
 * order, into groups of groupCount. Each group is cloned from template, gets its background from
 * LevelSelectBackground and holds a current-ball image. Each level is cloned from subTemplate into
 * its group's grid. The screen keeps the group ball images in step when a ball is selected, moves
 * the toggles when the slider finishes, and saves the selected toggle's index on destroy so the
 * next visit can restore it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using TELVEREN.Foundation;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace TELVEREN.Game
{
    public class LevelSelectUI : MonoBehaviour
    {
        [SerializeField]
        GameObject grid;

        [SerializeField]
        GameObject template;

        [SerializeField]
        GameObject subTemplate;

        [SerializeField]
        Text bigCoinCount;

        [SerializeField]
        Toggle[] toggles;

        /// <summary>
        /// Levels per group; every groupCount-th level starts a new group.
        /// </summary>
        [SerializeField]
        int groupCount = 4;

        List<Image> currentBalls;

        void Start()
        {
            SliderControl.OnSlideFinished += HandleOnToggleChange;
            BallSelectTemplate.OnBallSelect += HandleOnUpdateCurrentBalls;
            
            // The source template is active only while cloning and is deactivated again after the
            // loop.
            template.SetActive(true);
            
            Dbase config = ConfigManager.I.GetConfig("GameLevels");
            string[] keys = new string[config.Count];
            config.Keys.CopyTo(keys, 0);

            currentBalls = new List<Image>(keys.Length / 4 + 1);

            Dbase bgConfig = ConfigManager.I.GetConfig("LevelSelectBackground");

            GameObject groupGO = null;
            GameObject instanceGrid = null;

            for (int i = 0; i < keys.Length; i++)
            {
                // With groupCount 4, levels at positions 0–3 go to Group_0 and 4–7 to Group_1;
                // position 0 always opens a group, so instanceGrid is set before any level needs
                // it.
                if(i % groupCount == 0)
                {
                    groupGO = UITools.Instantiate(template, grid);
                    
                    int groupIdx = i / groupCount;
                    groupGO.name = string.Format("Group_{0}", groupIdx);

                    LevelSelectGroupTemplate lsg = groupGO.GetComponent<LevelSelectGroupTemplate>();
                    
                    instanceGrid = lsg.grid;

                    // Background keys are the group index as a string, so LevelSelectBackground
                    // needs an entry for every group.
                    string bgPath = bgConfig.QueryString(groupIdx.ToString());
                    Sprite bg = SpriteList.GetSprite(bgPath);

                    Image bgImage = lsg.background;
                    bgImage.sprite = bg;
                    
                    Image currentBall = lsg.currentBall;
                    currentBalls.Add(currentBall);

                    UpdateCurrentBallImage(currentBall);
                }

                string levelIndexStr = keys[i];
                // Config keys must be integer strings, since int.Parse throws on any other key.
                int levelIndex = int.Parse(levelIndexStr);

                GameObject instance = UITools.Instantiate(subTemplate, instanceGrid);

                instance.name = string.Format("World_{0}", levelIndex);

                instance.SetActive(true);

                LevelSelectTemplate lst = instance.GetComponent<LevelSelectTemplate>();

                lst.SetLevelIndex(levelIndex);
            }
            
            template.SetActive(false);

            // last_level_toggle must be a valid index into toggles; only OnDestroy writes it.
            if (MainMenuUI.ShowLevelSelect)
            {
                int lastIndex = ObscuredPrefs.GetInt("last_level_toggle");
                toggles[lastIndex].isOn = true;
            }
        }

        void OnEnable()
        {
            bigCoinCount.text = ObscuredPrefs.GetInt("bigcoin").ToString();   
        }

        void OnDestroy()
        {
            SliderControl.OnSlideFinished -= HandleOnToggleChange;
            BallSelectTemplate.OnBallSelect -= HandleOnUpdateCurrentBalls;

            // Saves the first toggle that is on; if none is on, nothing is written.
            for (int i = 0; i < toggles.Length; i++)
            {
                Toggle t = toggles[i];

                if(!t.isOn)
                {
                    continue;
                }

                ObscuredPrefs.SetInt("last_level_toggle", i);

                break;
            }
        }
        
        void HandleOnUpdateCurrentBalls()
        {
            foreach (Image currentBall in currentBalls)
            {
                UpdateCurrentBallImage(currentBall);
            }
        }

        /// <summary>
        /// Turns on only the toggle at idx and turns all others off; an idx outside the array turns
        /// them all off.
        /// </summary>
        void HandleOnToggleChange(int idx)
        {
            for(int i = 0; i < toggles.Length; i++)
            {
                Toggle toggle = toggles[i];
                toggle.isOn = i == idx;
            }
        }

        /// <summary>
        /// Looks the current ball up in the Balls config and shows its texture sprite.
        /// </summary>
        private void UpdateCurrentBallImage(Image image)
        {
            Dbase config = ConfigManager.I.GetConfig("Balls");

            string ballID = SaveData.GetCurrentBallID();

            Dbase configBall = config.QueryDbase(ballID);

            string texturePath = configBall.QueryString("texture");

            Sprite texture = SpriteList.GetSprite(texturePath);

            image.sprite = texture;
        }
    }
}
