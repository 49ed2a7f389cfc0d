/// <summary>
/// Record of an ID starting at -1, Type, RoundLimit, Param, Reward and Text.
/// </summary>
public class TaskData
{
    public int ID = -1;
    public int Type;
    public int RoundLimit;
    public int Param;
    public string Text = string.Empty;
    public int Reward;
}
