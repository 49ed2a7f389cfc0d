/// <summary>
/// Plain record of an ID, which starts at -1, and integer Type and Val.
/// </summary>
public class BonusData
{
    public int ID = -1;
    public int Type;
    public int Val;
}
