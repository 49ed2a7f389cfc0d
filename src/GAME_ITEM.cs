/// <summary>
/// What a track item is, so BoardLineManager.RecycleItems hands it back to the right pool.
/// </summary>
public enum GAME_ITEM
{
    BOARD_LINE,
    TRAMPOLINE,
    BOOSTER,
    GOLD_ITEM,
}
