/// <summary>
/// The map and level being played, shared across scenes. -1 means none chosen yet.
/// </summary>
public static class GameGlobalEnviroment {
    public static int mapID = -1;
    public static int levelID = -1;
}
