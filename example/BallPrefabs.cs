// The ball prefabs "Balls/{prefab}", one for every ball in Configs/Balls.json. The root is the ball itself
// (BallProperties.ball): it rolls (Rigidbody, SphereCollider), spins (AutoRotate, which GameLevel looks up on
// the ball) and shrinks on a loss (ObjectScaler). The mesh is a child because the colour blocks hide it while
// the ball rolls on; the buff effect child shows while a speed block's effect is on.
using JsonFx.Json;
using TELVEREN.Foundation;
using TELVEREN.Game;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterBalls()
    {
        Dbase balls = ReadConfig("Balls");
        foreach (string id in balls.Keys)
        {
            string prefab = balls.QueryDbase(id).QueryString("prefab");
            Color color = id == "red" ? new Color(0.9f, 0.2f, 0.2f) : id == "blue" ? new Color(0.2f, 0.4f, 0.9f)
                : id == "star" ? Color.yellow : Color.white;
            Host.RegisterPrefab("Balls/" + prefab, () => BuildBall(prefab, color));
        }
    }

    // A config file read as ConfigLoader reads it: scenes and prefabs are registered before any scene loads configs.
    static Dbase ReadConfig(string name)
    {
        var asset = (TextAsset)Resources.Load("Configs/" + name, typeof(TextAsset));
        return JsonReader.Deserialize<Dbase>(ConfigManager.RemoveCommentInJson(asset.text));
    }

    // Resting on a floor whose top is at y = 0: the prefab's position becomes its place under the player.
    static GameObject BuildBall(string prefab, Color color)
    {
        GameObject ball = Build.Obj(prefab, null, new Vector3(0, 0.5f, 0));
        BallProperties properties = ball.AddComponent<BallProperties>();
        SphereCollider sphere = ball.AddComponent<SphereCollider>();
        sphere.radius = 0.5f;
        Rigidbody body = ball.AddComponent<Rigidbody>();
        ball.AddComponent<AutoRotate>().Set("speed", 360f).Set("direction", Vector3.right);
        ball.AddComponent<ObjectScaler>();

        GameObject mesh = Build.Obj("Mesh", ball);
        mesh.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Sphere" };
        MeshRenderer renderer = mesh.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material { name = prefab, color = color };
        GameObject buff = Build.Obj("BuffEffect", ball, false);
        buff.AddComponent<ParticleSystem>();

        properties.ball = ball.transform;
        properties.ballCollider = sphere;
        properties.ballRigidbody = body;
        properties.ballMeshRenderer = renderer;
        properties.buffEffect = buff;
        properties.fader = mesh.AddComponent<FadeObjectInOut>();
        return ball;
    }
}
