/// <summary>
/// Record of an ID starting at -1 and a Name starting empty.
/// </summary>
public class NameData
{
    public int ID = -1;
    public string Name = string.Empty;
}
