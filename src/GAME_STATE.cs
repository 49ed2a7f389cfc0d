/// <summary>
/// States of SceneManager.ChangeState. NONE is only passed to mean "go back to the previous state".
/// </summary>
public enum GAME_STATE
{
    NONE,
    MENU,
    READY,
    GAME,
    LOSE,
    FINISH,
    REVIVE,
    WIN,
}
