public class TipData
{
    /// <summary>
    /// ID stays -1 and the texts stay empty until assigned. Title and Tips are the heading and the
    /// body of a notification.
    /// </summary>
    public int ID = -1;
    public string Title = string.Empty;
    public string Tips = string.Empty;
}
