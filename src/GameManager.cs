/*
 * Holds the game-wide state that lives across scene loads: Awake builds the player data and
 * ranking objects, applies graphics and saved settings, and restores the current game type from
 * PlayerPrefs. The static game type is read and written through the "GameType" key, so every
 * change survives a restart. Update runs a timer that, together with a round counter, decides when
 * an interstitial ad may show.
 */
using UnityEngine;

public enum GAME_TYPE
{
    ENDLESS,
    LEVEL,
}

public class GameManager : SingletonDontDestoryUnity<GameManager>
{
    public static GAME_TYPE CurGameType;
    #region 全局管理类
    PlayerDataManager mPlayerData;
    public PlayerDataManager PlayerData { get { return mPlayerData; } }

    FakeRankingCtl mRankingCtl;
    public FakeRankingCtl RankingCtl { get { return mRankingCtl; } }
    #endregion

    #region 全局变量

    public PlayerCtl PlayerCtl;
    public float CurLevelDistance = 0;
    #endregion

    #region Unity函数
    void Awake()
    {
        base.Awake();

        Input.multiTouchEnabled = false;

        mPlayerData = new PlayerDataManager();
        mPlayerData.InitData();

        mRankingCtl = new FakeRankingCtl();
        mRankingCtl.Init();

        GameSettingManager.InitGraphic();
        GameSettingManager.InitSetting();

        InitGameType();
        OpenDailyFlag = false;
        PlayGameFlag = false;

        Application.targetFrameRate = 60;
    }
    #endregion

    #region 接口函数
    public void InitGameType()
    {
        // Falls back to LEVEL when no type has been saved yet, and casts the stored int straight
        // to the enum.
        CurGameType = (GAME_TYPE)PlayerPrefs.GetInt("GameType",(int)GAME_TYPE.LEVEL);
    }

    /// <summary>
    /// Cycles through the two modes with wraparound. From LEVEL (1), going right gives (1+1)%2 = 0,
    /// which is ENDLESS. From ENDLESS (0), going left gives (0-1+2)%2 = 1, which is LEVEL. Adding
    /// typeCount before the modulo keeps the result non-negative.
    /// </summary>
    public static void SetGameType(bool right)
    {
        int _Type = (int)CurGameType;
        int typeCount = 2;
        if (right)
        {
            _Type =(_Type + 1 ) % typeCount ;
            CurGameType = (GAME_TYPE)_Type;
            PlayerPrefs.SetInt("GameType", _Type);
        }
        else
        {
            _Type = (_Type - 1 + typeCount) % typeCount;
            CurGameType = (GAME_TYPE)_Type;
            PlayerPrefs.SetInt("GameType", _Type);
        }

    }

    public static void SetGameType(GAME_TYPE type)
    {
        CurGameType = type;
        PlayerPrefs.SetInt("GameType", (int)type);
    }

    public void PassLevel()
    {
        // The level is raised first, so the distance fetched, handed to BoardLineManager and saved
        // all belong to the new level.
        mPlayerData.CurLevel = mPlayerData.CurLevel + 1;
        CurLevelDistance = LevelData.GetLevelDis(mPlayerData.CurLevel);
        SingletonUnity<BoardLineManager>.Instance.LevelDistance = CurLevelDistance;
        mPlayerData.SetLevel(mPlayerData.CurLevel);
    }

    ////////////////////////////////////////广告显示策略(打开进入级模式就算一局)//////////////////////////////////
    /*
     * 间隔时间超过30S
     * 或间隔局数不小于3局
     */

    public bool OpenDailyFlag = false;// 记录是否打开每日任务，以便展示插页广告
    public bool PlayGameFlag =false;//是否进行过游戏，解决没玩游戏重开就算一局
    public float AdTimeCount = 0;
    public int AdNumCount = 0;
    void Update()
    {
        AdTimeCount += Time.deltaTime;
        
    }
    public bool CanShowInterstitialAds()
    {
        if (AdTimeCount > 30 || AdNumCount >= 3)
        {
            return true;
        }
        else
        {
            return false;
        }
        
    }
    /// <summary>
    /// Zeroes both the timer and the round count, so CanShowInterstitialAds returns false until one
    /// of its thresholds is reached again.
    /// </summary>
    public void FlashAdCount()
    {
        AdTimeCount = 0;
        AdNumCount = 0;
    }
    #endregion

}
