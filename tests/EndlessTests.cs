// Job 12: endless mode, from the main menu's endless button: islands load, sit end to end, spawn ahead, unload behind.
using System.Linq;
using TELVEREN.Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class EndlessTests
    {
        // The world z of the start and end markers of the loaded islands, in load order.
        static (float start, float end)[] Islands()
        {
            return Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).GetRootGameObjects()[0].transform)
                .Where(t => t.name == "Island").Select(t => (t.GetChild(0).position.z, t.GetChild(1).position.z)).ToArray();
        }

        [Fact]
        public void EndlessModeLoadsIslandsAheadAndUnloadsThemBehind()
        {
            using (var play = new Play())
            {
                play.Do("click Endless", "run 0.5");
                var first = Enumerable.Range(1, SceneManager.sceneCount - 1).Select(SceneManager.GetSceneAt).ToArray();
                Assert.Equal(new[] { "Island_A", "Island_B" }, first.Select(s => s.name));
                var islands = Islands();
                Assert.Equal(new[] { -5f, 15f, 35f }, new[] { islands[0].start, islands[1].start, islands[1].end });

                // The ball rolls from z 0 at 6 a second: at z 18 the first island is 20 behind it, but only three scenes are loaded.
                play.Do("click Start", "run 3");
                Assert.Equal(18, GameLevel.Ball.position.z, 1);
                Assert.True(first[0].isLoaded);
                Assert.Equal(2, Islands().Length);
                Assert.Equal(3, PlayerProperties.GoldCache);

                // Within 15 of the end (z 20) two islands are spawned; then five scenes are loaded and the first island goes.
                play.Do("run 1.5");
                Assert.Equal(27, GameLevel.Ball.position.z, 1);
                Assert.Equal(0.5f, GameLevel.Ball.position.y, 2);
                Assert.False(GameLevel.I.Ended);
                Assert.False(first[0].isLoaded);
                Assert.True(first[1].isLoaded);
                Assert.Contains("Spawned islands into loader.", play.Out.ToString());
                Assert.Contains("Unloading scene Island_A.", play.Out.ToString());
                islands = Islands();
                Assert.Equal(3, islands.Length);
                Assert.Equal(15, islands[0].start, 3);
                for (int i = 1; i < islands.Length; i++)
                    Assert.Equal(islands[i - 1].end, islands[i].start, 3);
                Assert.Equal(75, Host.Find("EndlessLevel").GetComponent<IslandLoader>().CurrentZ, 3);
                Assert.Equal(5, PlayerProperties.GoldCache);
            }
        }
    }
}
