/// <summary>
/// Landing tips shown by GameRootLogic.ShowTip.
/// </summary>
public enum TIP_TYPE
{
    LUCKY,
    PERFECT,
}
