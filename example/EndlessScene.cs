// The Endless scene (the level frame with the island loader, spawner and cleaner) and the island scenes it loads additively.
using System.Collections.Generic;
using TELVEREN.Game;
using UnityEngine;

public static partial class Scenes
{
    static readonly string[] Islands = { "Island_A", "Island_B" };

    static partial void RegisterEndless()
    {
        Host.RegisterScene("Endless", BuildEndless);
        // Both 20 long, so the run does not hang on the spawner's random picks; B has its pivot in the middle.
        Host.RegisterScene("Island_A", () => BuildIsland(0, 6, 10, 14));
        Host.RegisterScene("Island_B", () => BuildIsland(-10, -6, 0, 6));
    }

    // The ball starts at z 0 (speed 6) on the first island, which starts at z -5. A batch of two islands is
    // spawned when it comes within 15 of the last island's end; islands whose pivot is 20 or more behind it
    // are unloaded while Endless and three or more islands are loaded.
    static void BuildEndless()
    {
        BuildLevelFrame(1, 200);
        GameObject endless = Build.Obj("EndlessLevel");
        IslandLoader loader = endless.AddComponent<IslandLoader>().Set("startZ", -5f).Set("islands", new List<string>(Islands));
        endless.AddComponent<EndlessLevelSpawner>().Set("loader", loader).Set("seeds", Islands).Set("spawnDistance", 15f).Set("spawnCount", 2);
        endless.AddComponent<EndlessLevelCleaner>().Set("removeDistance", 20f).Set("maxSceneCount", 4);
    }

    // An island 20 long from local z = start, ground top at y = 0, coins at the given local z. It is built far ahead
    // (where the cleaner leaves it alone) until IslandLoader puts its start marker where the last island ended.
    static void BuildIsland(float start, params float[] coins)
    {
        GameObject island = Build.Obj("Island", null, new Vector3(0, 0, 1000));
        Transform from = Build.Obj("Start", island, new Vector3(0, 0, start)).transform;
        Transform to = Build.Obj("End", island, new Vector3(0, 0, start + 20)).transform;
        island.AddComponent<IslandLength>().Set("startMarker", from).Set("endMarker", to);
        TrackBox("Ground", island, new Vector3(-1.5f, -1, start), new Vector3(1.5f, 0, start + 20));
        for (int i = 0; i < coins.Length; i++)
            Coin<CollectGold>("Gold_" + i, island, new Vector3(0, 0.5f, coins[i]), "goldObject");
    }
}
