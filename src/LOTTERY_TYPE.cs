/// <summary>
/// The lottery wheels, in the order of LotteryRootLogic.LotteryView. COUNT means no wheel is placed yet.
/// </summary>
public enum LOTTERY_TYPE
{
    ALL,
    BALL,
    BLOCK,
    COUNT,
}
