/// <summary>
/// Items offered at a spawner point. pic names a Texture2D and prefab a GameObject, both loaded
/// from Resources.
/// </summary>
public static class GameItemList {

    /// <summary>
    /// Not serializable on purpose, so a row's item stays null until the spawner fills it.
    /// </summary>
    public class GameItem {
        public string name;
        public string pic;
        public int cost;
        public string prefab;

        public GameItem(string name, string pic, int cost, string prefab) {
            this.name = name;
            this.pic = pic;
            this.cost = cost;
            this.prefab = prefab;
        }
    }

    public static GameItem[] items = new GameItem[] {
        new GameItem("Box", "Item_Box", 50, "Box"),
        new GameItem("Canon", "Item_Canon", 100, "Canon"),
        new GameItem("Rubber", "Item_Rubber", 150, "Rubber")
    };
}
