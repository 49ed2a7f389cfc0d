/// <summary>
/// GetLevelDis computes (20 + 2 per level after the first) × 38, so level 1 gives 760.
/// </summary>
public class LevelData
{
    public int ID = -1;
    public int Distance;
    public int Reward;
    public int Value;
    public int HardModeDis;//挑战模式数据

    public static int GetLevelDis(int level)
    {
        return (20 + (level - 1) * 2) * 38;
    }
}
