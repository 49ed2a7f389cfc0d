/// <summary>
/// Record of an ID starting at -1, and KEY, PARAM and VALUE strings starting empty.
/// </summary>
public class FlurryData
{
    public int ID = -1;
    public string KEY = string.Empty;
    public string PARAM = string.Empty;
    public string VALUE = string.Empty;
}
