/// <summary>
/// The coin board of the menus: a CoinController under the name the menus look it up by.
/// </summary>
public class CoinBoardController : CoinController {
}
