/*
 * Keeps a local leaderboard of 19 generated rivals plus the player, saved in PlayerPrefs. It
 * advances in rounds of AWARD_INTERVAL units of TimeTools.GetCurSystemTimeTicks. Init loads the
 * tunables from ConfigItem, restores saved state, builds or parses the rows, stops rivals that
 * fell due while away, refreshes, and settles a round that has ended. FlashRankData moves each
 * RankData's CurVal toward its target as the round elapses and sorts the rows in descending order.
 * CountRankReward records the player's place and starts a new round, GetRankReward clears that
 * place, and OpenNewRank regenerates the rivals.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
public class FakeRankingCtl : MonoBehaviour
{
    /// <summary>
    /// These four intervals are round length, refresh throttle, rival target step and stop step,
    /// all in tick units. Init overwrites every one of them from ConfigItem.
    /// </summary>
    public static int AWARD_INTERVAL = 300;
    public static int AWARD_FLASH_INTERVAL = 30;
    public static int SAVE_RANK_INTERVAL = 50;
    public static int STOP_RANK_INTERVAL = 30;
    /// <summary>
    /// Floor for the score base. Type 1 rivals scale from it, and mLastTimeScores defaults to it.
    /// </summary>
    public static int BEGIN_SCORES = 5000;
    /// <summary>
    /// Number of rival names drawn. Together with the player, a generated board has 20 rows.
    /// </summary>
    private static int AI_NUM = 19;
    /// <summary>
    /// Each RankRate pair is the random multiplier range for the targets of rival types 1, 2 and 3
    /// in turn.
    /// </summary>
    public static float RankRate11 = 0.2f;
    public static float RankRate12 = 1.4f;
    public static float RankRate21 = 0.6f;
    public static float RankRate22 = 1.1f;
    public static float RankRate31 = 0.7f;
    public static float RankRate32 = 1.2f;
    /// <summary>
    /// Fraction of the score base that type 2 (Rate1) and type 3 (Rate2) rivals start from.
    /// </summary>
    public static float RankSourceRate1 = 0.6f;
    public static float RankSourceRate2 = 0.7f;
    public static float RankTimeRate = 1f;
    /// <summary>
    /// Start of the current round; 0 means no round has been recorded yet.
    /// </summary>
    private long mLastAwardTime;
    /// <summary>
    /// Player's target at the end of the previous round. It is the score base for type 1 rivals.
    /// </summary>
    private int mLastTimeScores;
    private PlayerDataManager PlayerData;
    private bool isConnectServer;
    private List<RankData> mRankValList;
    private long serverTime;
    private long localTime;
    private string mPlayerName;
    private long mLastFlashTime;
    /// <summary>
    /// -1 means no reward is pending; otherwise it holds the player's 0-based place from the
    /// settled round.
    /// </summary>
    private int mRewardIndex = -1;
    /// <summary>
    /// Time up to which rivals have been stopped. It advances by STOP_RANK_INTERVAL for each rival
    /// stopped.
    /// </summary>
    private long mLastStopRankTime;
    private StringBuilder sb = new StringBuilder(512);
    public long LastAwardTime
    {
        get
        {
            return this.mLastAwardTime;
        }
    }
    public int LastTimeScores
    {
        get
        {
            return this.mLastTimeScores;
        }
        set
        {
            this.mLastTimeScores = value;
        }
    }
    public bool IsConnectServer
    {
        get
        {
            return this.isConnectServer;
        }
    }
    public List<RankData> RankValList
    {
        get
        {
            return this.mRankValList;
        }
    }
    public string PlayerName
    {
        get
        {
            return this.mPlayerName;
        }
        set
        {
            // Needs mRankValList, so it can only be set after Init has built the rows.
            this.mPlayerName = value;
            PlayerPrefs.SetString("PlayerName", this.mPlayerName);
            for (int i = 0; i < this.mRankValList.Count; i++)
            {
                if (this.mRankValList[i].Type == 0)
                {
                    this.mRankValList[i].Name = this.mPlayerName;
                }
            }
            // The player's row is loaded back from "RankData", so the new name is saved there too.
            this.SaveRankData();
        }
    }
    public int RewardIndex
    {
        get
        {
            return this.mRewardIndex;
        }
    }
    public long LastFlashTime
    {
        get
        {
            return this.mLastFlashTime;
        }
    }
    public long LastStopRankTime
    {
        get
        {
            return this.mLastStopRankTime;
        }
        set
        {
            this.mLastStopRankTime = value;
        }
    }
    public void Init()
    {
        ConfigItem singleton = SingletonUnity<ConfigItem>.Instance;
        // The static tunables are replaced first, so every later step in Init uses the configured
        // values.
        FakeRankingCtl.AWARD_INTERVAL = singleton.AWARD_INTERVAL;
        FakeRankingCtl.AWARD_FLASH_INTERVAL = singleton.AWARD_FLASH_INTERVAL;
        FakeRankingCtl.SAVE_RANK_INTERVAL = singleton.SAVE_RANK_INTERVAL;
        FakeRankingCtl.STOP_RANK_INTERVAL = singleton.STOP_RANK_INTERVAL;
        FakeRankingCtl.BEGIN_SCORES = singleton.BEGIN_SCORES;
        FakeRankingCtl.RankRate11 = singleton.RankRate11;
        FakeRankingCtl.RankRate12 = singleton.RankRate12;
        FakeRankingCtl.RankRate21 = singleton.RankRate21;
        FakeRankingCtl.RankRate22 = singleton.RankRate22;
        FakeRankingCtl.RankRate31 = singleton.RankRate31;
        FakeRankingCtl.RankRate32 = singleton.RankRate32;
        FakeRankingCtl.RankSourceRate1 = singleton.RankSourceRate1;
        FakeRankingCtl.RankSourceRate2 = singleton.RankSourceRate2;
        FakeRankingCtl.RankTimeRate = singleton.RankTimeRate;
        this.PlayerData = SingletonDontDestoryUnity<GameManager>.Instance.PlayerData;
        this.mLastTimeScores = PlayerPrefs.GetInt("RankScores", FakeRankingCtl.BEGIN_SCORES);
        this.mRewardIndex = PlayerPrefs.GetInt("RewardIndex", -1);
        this.mLastAwardTime = long.Parse(PlayerPrefs.GetString("LastAwardTime", "0"));
        // The default name is "Player" followed by a number from 1000 to 9998, because the upper
        // bound of the int Random.Range is exclusive.
        this.mPlayerName = PlayerPrefs.GetString("PlayerName", string.Format("Player{0}", UnityEngine.Random.Range(1000, 9999)));
        this.serverTime = Platform.featchServerTime();
        if (this.serverTime > 0L)
        {
            this.isConnectServer = true;
            this.localTime = TimeTools.GetCurSystemTimeTicks();
        }
        else
        {
            this.isConnectServer = false;
            this.localTime = -1L;
        }
        this.isConnectServer = true;
        // Rows are built only after the score base, the round start and PlayerData are loaded,
        // because GetRankDatas advances them by elapsed round time.
        this.mRankValList = this.GetRankDatas();
        this.mLastStopRankTime = long.Parse(PlayerPrefs.GetString("LastStopRankTime", "0"));
        // Needs mLastStopRankTime loaded on the line above, so it can count the stop steps missed
        // since then.
        this.StopRankTest();
        this.FlashRankData(true, false);
        if (Platform.IsOpenRank())
        {
            if (this.mLastAwardTime != 0L)
            {
                // A recorded round start means a round may have ended while the game was closed.
                // CountRankReward settles it only if a full interval has passed, keeping a reward
                // index that is still pending.
                this.CountRankReward(this.mRewardIndex);
            }
            else
            {
                this.mRewardIndex = -1;
                // With mLastAwardTime at 0, this aligns the round start to a multiple of the
                // interval. Example: now 1000 and interval 300 give 900.
                this.mLastAwardTime = TimeTools.GetCurSystemTimeTicks() - (TimeTools.GetCurSystemTimeTicks() - this.mLastAwardTime) % FakeRankingCtl.AWARD_INTERVAL;
                PlayerPrefs.SetString("LastAwardTime", this.mLastAwardTime.ToString());
            }
        }
        this.SaveRankData();
    }
    public bool StopRankTest()
    {
        // Whole stop steps since the last stop. Example: 75 ticks with an interval of 30 give 2.
        long passedSteps = (TimeTools.GetCurSystemTimeTicks() - this.mLastStopRankTime) / FakeRankingCtl.STOP_RANK_INTERVAL;
        if (passedSteps > 0L)
        {
            // At most AWARD_INTERVAL / STOP_RANK_INTERVAL rivals (300 / 30 = 10) may be stopped,
            // counting those already stopped. If that many are stopped, stopCount is not positive
            // and the loop is skipped.
            int maxStopped = FakeRankingCtl.AWARD_INTERVAL / FakeRankingCtl.STOP_RANK_INTERVAL;
            int stoppedCount = 0;
            for (int i = 0; i < this.mRankValList.Count; i++)
            {
                if (this.mRankValList[i].IsStop)
                {
                    stoppedCount++;
                }
            }
            int stopCount = Mathf.Min(maxStopped - stoppedCount, (int)passedSteps);
            for (int j = 0; j < stopCount; j++)
            {
                // The scan starts at a random row and wraps, so it picks the first running rival
                // from a random point. If none is left, nothing is stopped and the stop time does
                // not advance.
                int startIndex = UnityEngine.Random.Range(0, this.mRankValList.Count);
                for (int k = 0; k < this.mRankValList.Count; k++)
                {
                    int index = (k + startIndex) % this.mRankValList.Count;
                    if (this.mRankValList[index].Type != 0 && !this.mRankValList[index].IsStop)
                    {
                        // The rival is frozen at its value for the time into the round at the end
                        // of this stop step. Type 1 rows use mLastTimeScores as the base; the
                        // others use BestScores.
                        this.mRankValList[index].StopRank(this.mLastStopRankTime + FakeRankingCtl.STOP_RANK_INTERVAL - this.mLastAwardTime, (this.mRankValList[index].Type != 1) ? this.PlayerData.BestScores : this.mLastTimeScores);
                        this.mLastStopRankTime += FakeRankingCtl.STOP_RANK_INTERVAL;
                        break;
                    }
                }
            }
            PlayerPrefs.SetString("LastStopRankTime", this.mLastStopRankTime.ToString());
            // Returns true whenever at least one step has passed, even if no rival could be
            // stopped.
            return true;
        }
        return false;
    }
    public bool CheckConnectServer()
    {
        serverTime = Platform.featchServerTime();

        if (serverTime > 0L)
        {
            isConnectServer = true;
            localTime = TimeTools.GetCurSystemTimeTicks();
            return true;
        }
        isConnectServer = false;
        localTime = -1L;
        return false;
    }
    public void SetConnctServer()
    {
        // Sets the flag without fetching the server time.
        this.isConnectServer = true;
    }
    private List<RankData> GetRankDatas()
    {
        string savedRows = PlayerPrefs.GetString("RankData", string.Empty);
        List<RankData> list = new List<RankData>();
        if (string.IsNullOrEmpty(savedRows))
        {
            List<string> aIName = this.GetAIName();
            for (int i = 0; i < aIName.Count; i++)
            {
                // The first 10 names become type 1 rivals whose targets are random multiples of
                // BEGIN_SCORES. With the defaults that is 0.2 to 1.4 × 5000, or 1000 to 7000. The
                // next 6 become type 2 and the last 3 type 3; the constructor gives those types a
                // target of 0.
                if (i < 10)
                {
                    float unusedScore = UnityEngine.Random.Range(FakeRankingCtl.RankRate11, FakeRankingCtl.RankRate12) * FakeRankingCtl.BEGIN_SCORES;
                    list.Add(new RankData(aIName[i], Mathf.FloorToInt(UnityEngine.Random.Range(FakeRankingCtl.RankRate11, FakeRankingCtl.RankRate12) * FakeRankingCtl.BEGIN_SCORES), 1));
                }
                else if (i < 16)
                {
                    list.Add(new RankData(aIName[i], this.PlayerData.BestScores, 2));
                }
                else
                {
                    list.Add(new RankData(aIName[i], this.PlayerData.BestScores, 3));
                }
            }
            list.Add(new RankData(this.PlayerName, this.PlayerData.BestScores, 0));
        }
        else
        {
            // Each saved row is name|target|cur|type|changeCount, as written by SaveRankData. A
            // row with fewer than five fields, or with non-numeric fields, makes this throw.
            string[] rows = savedRows.Split(new char[]
            {
                '~'
            });
            for (int j = 0; j < rows.Length; j++)
            {
                string entry = rows[j];
                char[] separator = new char[]
                {
                    '|'
                };
                string[] fields = entry.Split(separator);
                list.Add(new RankData(fields[0], int.Parse(fields[1]), int.Parse(fields[2]), int.Parse(fields[3]), int.Parse(fields[4])));
            }
        }
        // Time already spent in the round. Example: interval 300 with 100 ticks elapsed gives
        // GetCurAwardTime 199, so passedTime is 101.
        long passedTime = FakeRankingCtl.AWARD_INTERVAL - this.GetCurAwardTime();
        for (int k = 0; k < list.Count; k++)
        {
            list[k].UpdateCur(passedTime, (list[k].Type != 1) ? this.PlayerData.BestScores : this.mLastTimeScores);
        }
        // The comparer subtracts, so rows sort by CurVal from high to low.
        list.Sort((RankData x, RankData y) => y.CurVal - x.CurVal);
        return list;
    }
    public void SaveRankData()
    {
        this.sb.Length = 0;
        for (int i = 0; i < this.mRankValList.Count; i++)
        {
            // Cur is written only for stopped rows and 0 otherwise. On reload the constructor
            // treats curVal > 0 as stopped, which restores IsStop.
            this.sb.AppendFormat("{0}|{1}|{2}|{3}|{4}~", new object[]
            {
                this.mRankValList[i].Name,
                this.mRankValList[i].TargetVal,
                (!this.mRankValList[i].IsStop) ? 0 : this.mRankValList[i].CurVal,
                this.mRankValList[i].Type,
                this.mRankValList[i].ChangeCount
            });
        }
        // Drops the trailing '~' so the parse does not see an empty last row.
        this.sb.Length -= 1;
        PlayerPrefs.SetString("RankData", this.sb.ToString());
    }
    public long GetCurAwardTime()
    {
        // Ticks left in the round, from 0 to AWARD_INTERVAL − 1. Example: interval 300 with 100
        // ticks elapsed gives 300 − 101 = 199.
        return FakeRankingCtl.AWARD_INTERVAL - ((TimeTools.GetCurSystemTimeTicks() - this.LastAwardTime) % FakeRankingCtl.AWARD_INTERVAL + 1L);
    }
    private List<string> GetAIName()
    {
        List<NameData> nameDataList = DataManager.GetNameDataList();
        List<string> list = new List<string>();
        int index = UnityEngine.Random.Range(0, nameDataList.Count);
        // Each pick is removed before the next draw, so the AI_NUM names are distinct. The list
        // needs at least AI_NUM entries.
        for (int i = 0; i < FakeRankingCtl.AI_NUM; i++)
        {
            list.Add(nameDataList[index].Name);
            nameDataList.RemoveAt(index);
            index = UnityEngine.Random.Range(0, nameDataList.Count);
        }
        return list;
    }
    public int GetPlayerRank(List<RankData> rankList)
    {
        // The index in the sorted list is the player's 0-based place; it is -1 if there is no type
        // 0 row.
        for (int i = 0; i < rankList.Count; i++)
        {
            if (rankList[i].Type == 0)
            {
                return i;
            }
        }
        return -1;
    }
    public bool FlashRankData(bool isForceFlash, bool isForceFlashFinish)
    {
        // Refreshes at most once per AWARD_FLASH_INTERVAL unless forced.
        if (!isForceFlash && TimeTools.GetCurSystemTimeTicks() - this.mLastFlashTime < FakeRankingCtl.AWARD_FLASH_INTERVAL)
        {
            return false;
        }
        this.mLastFlashTime = TimeTools.GetCurSystemTimeTicks();
        long passedTime = FakeRankingCtl.AWARD_INTERVAL - this.GetCurAwardTime();
        if (isForceFlashFinish)
        {
            // Jumps to the end of the round so every running rival reaches its final value.
            passedTime = FakeRankingCtl.AWARD_INTERVAL;
        }
        // While no reward is pending, rows other than type 1 scale from BestScores. Once a reward
        // is pending, every row uses mLastTimeScores.
        if (this.mRewardIndex == -1)
        {
            for (int i = 0; i < this.mRankValList.Count; i++)
            {
                this.mRankValList[i].UpdateCur(passedTime, (this.mRankValList[i].Type != 1) ? this.PlayerData.BestScores : this.mLastTimeScores);
            }
        }
        else
        {
            for (int j = 0; j < this.mRankValList.Count; j++)
            {
                this.mRankValList[j].UpdateCur(passedTime, this.mLastTimeScores);
            }
        }
        this.mRankValList.Sort((RankData x, RankData y) => y.CurVal - x.CurVal);
        return true;
    }
    public bool PreCountRankReward()
    {
        // True from one tick before the round ends; CountRankReward uses the same test.
        return TimeTools.GetCurSystemTimeTicks() - this.mLastAwardTime >= FakeRankingCtl.AWARD_INTERVAL - 1L;
    }
    public bool CountRankReward(int preReward)
    {
        if (TimeTools.GetCurSystemTimeTicks() - this.mLastAwardTime < FakeRankingCtl.AWARD_INTERVAL - 1L)
        {
            return false;
        }
        if (preReward != -1)
        {
            // A passed-in index, such as the one restored in Init, takes precedence over the
            // current position.
            this.mRewardIndex = preReward;
        }
        else
        {
            this.mRewardIndex = this.GetPlayerRank(this.mRankValList);
        }
        PlayerPrefs.SetInt("RewardIndex", this.mRewardIndex);
        // The new round starts at now minus the time into the current round, with +1 matching the
        // one-tick-early end. Example: start 900, now 1250, interval 300 gives (351 % 300) = 51,
        // so the start becomes 1199.
        this.mLastAwardTime = TimeTools.GetCurSystemTimeTicks() - (TimeTools.GetCurSystemTimeTicks() - this.mLastAwardTime + 1L) % FakeRankingCtl.AWARD_INTERVAL;
        PlayerPrefs.SetString("LastAwardTime", this.mLastAwardTime.ToString());
        for (int i = 0; i < this.mRankValList.Count; i++)
        {
            if (this.mRankValList[i].Type == 0)
            {
                // The player's final score becomes the base for the next round's type 1 rivals.
                this.mLastTimeScores = this.mRankValList[i].TargetVal;
                break;
            }
        }
        PlayerPrefs.SetInt("RankScores", this.mLastTimeScores);
        // If the player's round score equals BestScores, BestScores is reset to 0 for the new
        // round; otherwise the current value is written back.
        if (this.mLastTimeScores == this.PlayerData.BestScores)
        {
            PlayerPrefs.SetInt("BestScores", 0);
            this.PlayerData.BestScores = 0;
        }
        else
        {
            PlayerPrefs.SetInt("BestScores", this.PlayerData.BestScores);
        }
        return true;
    }
    public void OpenNewRank()
    {
        this.mRankValList.Clear();
        List<string> aIName = this.GetAIName();
        // The base is raised to at least BEGIN_SCORES before rival targets are drawn from it.
        if (this.mLastTimeScores < FakeRankingCtl.BEGIN_SCORES)
        {
            this.mLastTimeScores = FakeRankingCtl.BEGIN_SCORES;
        }
        for (int i = 0; i < aIName.Count; i++)
        {
            if (i < 10)
            {
                float unusedScore = UnityEngine.Random.Range(FakeRankingCtl.RankRate11, FakeRankingCtl.RankRate12) * this.mLastTimeScores;
                this.mRankValList.Add(new RankData(aIName[i], Mathf.FloorToInt(UnityEngine.Random.Range(FakeRankingCtl.RankRate11, FakeRankingCtl.RankRate12) * this.mLastTimeScores), 1));
                // Each new rival is advanced as if AWARD_FLASH_INTERVAL / 2 had passed, which is
                // 15 with the defaults.
                this.mRankValList[i].UpdateCur(FakeRankingCtl.AWARD_FLASH_INTERVAL / 2, this.mLastTimeScores);
            }
            else if (i < 16)
            {
                this.mRankValList.Add(new RankData(aIName[i], this.PlayerData.BestScores, 2));
                this.mRankValList[i].UpdateCur(FakeRankingCtl.AWARD_FLASH_INTERVAL / 2, this.PlayerData.BestScores);
            }
            else
            {
                this.mRankValList.Add(new RankData(aIName[i], this.PlayerData.BestScores, 3));
                this.mRankValList[i].UpdateCur(FakeRankingCtl.AWARD_FLASH_INTERVAL / 2, this.PlayerData.BestScores);
            }
        }
        // The player row is added last with BestScores, then the whole list is sorted from high to
        // low.
        this.mRankValList.Add(new RankData(this.PlayerName, this.PlayerData.BestScores, 0));
        this.mRankValList.Sort((RankData x, RankData y) => y.CurVal - x.CurVal);
    }
    public void GetRankReward()
    {
        // Clears the pending reward and starts a round aligned the same way as in CountRankReward.
        // It then moves the stop clock to that start, so StopRankTest counts steps from there.
        this.mRewardIndex = -1;
        PlayerPrefs.SetInt("RewardIndex", this.mRewardIndex);
        this.mLastAwardTime = TimeTools.GetCurSystemTimeTicks() - (TimeTools.GetCurSystemTimeTicks() - this.mLastAwardTime + 1L) % FakeRankingCtl.AWARD_INTERVAL;
        PlayerPrefs.SetString("LastAwardTime", this.mLastAwardTime.ToString());
        this.mLastStopRankTime = this.mLastAwardTime;
        PlayerPrefs.SetString("LastStopRankTime", this.mLastStopRankTime.ToString());
    }
    public void UpdatePlayerScores(int val)
    {
        // Ignored while a reward is pending or during the last tick of the round. Otherwise the
        // player's row takes val, and the list is re-sorted and saved.
        if (this.mRewardIndex != -1 || TimeTools.GetCurSystemTimeTicks() - this.mLastAwardTime >= FakeRankingCtl.AWARD_INTERVAL - 1L)
        {
            return;
        }
        for (int i = 0; i < this.mRankValList.Count; i++)
        {
            if (this.mRankValList[i].Type == 0)
            {
                this.mRankValList[i].CurVal = val;
                this.RankValList[i].TargetVal = val;
            }
        }
        this.mRankValList.Sort((RankData x, RankData y) => y.CurVal - x.CurVal);
        this.SaveRankData();
    }
}
