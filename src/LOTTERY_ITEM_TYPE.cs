/// <summary>
/// Lottery prizes. ConfigItem pairs value i with the i-th entry of LotteryRateVal1 and LotteryRateVal2.
/// </summary>
public enum LOTTERY_ITEM_TYPE
{
    BALL_200,
    BALL_400,
    GOLD_50,
    GOLD_100,
    BLOCK_200,
    BLOCK_400,
}
