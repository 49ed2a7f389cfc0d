/// <summary>
/// Kinds of shop item and reward. COUNT is not a kind: ShopRootLogic uses it for "no page chosen yet".
/// </summary>
public enum SHOP_TYPE
{
    BALL,
    BLOCK,
    GOLD,
    COUNT,
}
