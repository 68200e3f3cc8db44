// Registers every scene and prefab the game loads by name with the engine stand-in; each part is built in its own file.
public static partial class Scenes
{
    public static void Register()
    {
        RegisterBalls();
        RegisterMainMenu();
        RegisterLevels();
        RegisterEndless();
    }

    static partial void RegisterBalls();
    static partial void RegisterMainMenu();
    static partial void RegisterLevels();
    static partial void RegisterEndless();
}
