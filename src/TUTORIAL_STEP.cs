/// <summary>
/// Tutorial steps. INVALID means no tutorial step is running.
/// </summary>
public enum TUTORIAL_STEP
{
    INVALID,
}
