/*
 * Holds the player's lasting game state (gold, owned ball and block skins, the equipped or
 * randomly chosen skin, lottery pools, progress and daily tasks, free-gift and lottery timers),
 * reading it from PlayerPrefs and writing each change back. The constructor only prepares empty
 * containers, so InitData must run before anything that reads the owned or not-owned id lists.
 * InitData sorts item ids into ball and block buckets by numeric range, then calls
 * FlashLotteryList and InitDailyTask. Later, SetGetItem and the task methods update those same
 * buckets and dictionaries. One StringBuilder is shared by every method that builds a save string.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerDataManager {
    public PlayerDataManager()
    {
        // Shared scratch buffer for the "id_value" save strings; each user resets Length to 0
        // first, so two builds must never overlap.
        sb = new System.Text.StringBuilder(512);
        // Start with all six lottery categories; FlashLotteryList later drops any whose not-owned
        // pool is empty.
        List<LOTTERY_ITEM_TYPE> lotteryTypes = new List<LOTTERY_ITEM_TYPE>();
        lotteryTypes.Add(LOTTERY_ITEM_TYPE.BALL_200);
        lotteryTypes.Add(LOTTERY_ITEM_TYPE.BALL_400);
        lotteryTypes.Add(LOTTERY_ITEM_TYPE.GOLD_50);
        lotteryTypes.Add(LOTTERY_ITEM_TYPE.GOLD_100);
        lotteryTypes.Add(LOTTERY_ITEM_TYPE.BLOCK_200);
        lotteryTypes.Add(LOTTERY_ITEM_TYPE.BLOCK_400);
        mLotteryItemTypeList = lotteryTypes;

        // -1 means "nothing pending" for the new ids and "not picked yet" for the random ids,
        // which the BallId and BlockId getters test with >= 0 and < 0.
        mNewBallId = -1;
        mRandomBallId = -1;
        mNewBlockId = -1;
        mRandomBlockId = -1;

        // Seven per-round counters, indexed directly by the type passed to AddTempTaskVal, so
        // valid types are 0 to 6.
        mTaskValList = new int[7];
        DailyTaskFinishFlagDic = new Dictionary<int, bool>();
        mDailyTaskValDic = new Dictionary<int, int>();
        mDailyTaskDataList = new List<TaskData>();

        // InitData raises this to the highest stored progress-task id; FinishTask uses it to hand
        // out the next sequential task.
        mMaxTaskId = -1;
    }

    System.Text.StringBuilder sb;
    int mGold;
    public int Gold
    {
        get { return mGold; }
        // Every assignment is saved at once, so gold survives a restart without a separate save
        // call.
        set {
            mGold = value;
            PlayerPrefs.SetInt("Gold", mGold);
        }
    }

    Dictionary<int, bool> mItemIdDic;
    List<int> mNotGetItemList;
    public Dictionary<int, bool> ItemIdDic {
        get { return mItemIdDic; }
        set { mItemIdDic = value; }
    }

    public List<int> NotGetBall200List {
        get { return mNotGetBall200List; }
    }

    public List<int> NotGetBall400List {
        get { return mNotGetBall400List; }
    }

    /// <summary>
    /// Not-owned pools filled by InitData from the shop id list: ids below 500 go in Ball400, 500
    /// to 999 in Ball200, 1000 to 1499 in Block400, 1000 to 1999 above that in Block200; ids 2000
    /// and up get no pool and can't be drawn by the lottery.
    /// </summary>
    List<int> mNotGetBall200List;
    List<int> mNotGetBall400List;
    List<int> mNotGetBlock200List;
    List<int> mNotGetBlock400List;
    /// <summary>
    /// Owned ids; balls are below 1000 or from 2000 to 2499, blocks are 1000 to 1999 or 2500 and
    /// up. Both lists are kept in the order set by the sort in InitData and SetGetItem.
    /// </summary>
    List<int> mGetBallIdList;
    List<int> mGetBlockIdList;

    public List<int> GetBallIdList
    {
        get { return mGetBallIdList; }
    }
    public List<int> GetBlockIdList
    {
        get { return mGetBlockIdList; }
    }

    List<LOTTERY_ITEM_TYPE> mLotteryItemTypeList;
    public List<LOTTERY_ITEM_TYPE> LotteryItemTypeList {
        get { return mLotteryItemTypeList; }
    }

    int mCurBall;
    public int CurBall {
        get { return mCurBall; }
        set {
            mCurBall = value;
        }
    }
    int mNewBallId;
    int mRandomBallId;
    /// <summary>
    /// A negative CurBall means "random skin" mode. In that mode a pending new ball (set by
    /// SetGetItem) becomes the random pick once, and otherwise one pick is made lazily and kept
    /// until ChangeRandomBall. In fixed mode a pending new ball is equipped and saved through
    /// SetBall. Reading this property therefore changes state.
    /// </summary>
    public int BallId {
        get {
            if (mCurBall < 0) {
                if (mNewBallId >= 0) {
                    mRandomBallId = mNewBallId;
                    mNewBallId = -1;
                }
                if (mRandomBallId < 0) {
                    mRandomBallId = GetRandomBall();
                }
                return mRandomBallId;
            } else {
                if (mNewBallId >= 0) {
                    SetBall(mNewBallId);
                    mNewBallId = -1;
                }
                return mCurBall;
            }
        }
    }

    int mNewBlockId;
    int mRandomBlockId;
    /// <summary>
    /// Same rules as BallId, but for blocks. SetGetItem calls Reset(BlockId) right after setting
    /// mNewBlockId, so the pending id is used up on the spot.
    /// </summary>
    public int BlockId {
        get {
            if (mCurBlock < 0) {
                if (mNewBlockId >= 0) {
                    mRandomBlockId = mNewBlockId;
                    mNewBlockId = -1;
                }
                if (mRandomBlockId < 0) {
                    mRandomBlockId = GetRandomBlock();
                }
                return mRandomBlockId;
            } else {
                if (mNewBlockId >= 0) {
                    SetBlock(mNewBlockId);
                    mNewBlockId = -1;
                }
                return mCurBlock;
            }
        }
    }

    bool mLockRandomBall = false;
    public bool LockRandomBallFlag
    {
        get { return mLockRandomBall; }
        set { mLockRandomBall = value; }
    }

    /// <summary>
    /// A set lock skips exactly one reroll: the call clears the lock and keeps the current random
    /// ball, and the next call rerolls.
    /// </summary>
    public void ChangeRandomBall()
    {
        if (LockRandomBallFlag) {
            LockRandomBallFlag = false;
        } else {
            mRandomBallId = GetRandomBall();
        }
    }

    /// <summary>
    /// Unity's integer Random.Range excludes the upper bound, so every index is valid, but the
    /// owned list must hold at least one id or the lookup at index 0 throws.
    /// </summary>
    public int GetRandomBall() {
        return mGetBallIdList[Random.Range(0, mGetBallIdList.Count)];
    }

    bool mLockRandomFlag = false;
    public bool LockRandomFlag {
        get { return mLockRandomFlag; }
        set { mLockRandomFlag = value; }
    }

    public bool LockRandomBlockFlag = false;
    /// <summary>
    /// Same one-shot lock behaviour as ChangeRandomBall, using the public LockRandomBlockFlag
    /// field.
    /// </summary>
    public void ChangeRandomBlock()
    {
        if (LockRandomBlockFlag) {
            LockRandomBlockFlag = false;
        } else {
            mRandomBlockId = GetRandomBlock();
        }
    }

    public int GetRandomBlock() {
        return mGetBlockIdList[Random.Range(0, mGetBlockIdList.Count)];
    }

    int mCurBlock;
    public int CurBlock {
        get { return mCurBlock; }
        set { mCurBlock = value; }
    }

    int mScores;
    public int Scores {
        get { return mScores; }
        set { mScores = value; }
    }
    int mBestScores;
    public int BestScores {
        get { return mBestScores; }
        set { mBestScores = value; }
    }

    int mCurLevel;
    public int CurLevel {
        get { return mCurLevel; }
        set { mCurLevel = value; }
    }

    // time
    long mFreeLotteryTime;
    /// <summary>
    /// Stored as a string because PlayerPrefs has no long type; InitData reads it back with
    /// long.Parse.
    /// </summary>
    public long FreeLotteryTime {
        get { return mFreeLotteryTime; }
        set {
            mFreeLotteryTime = value;
            PlayerPrefs.SetString("LotteryTime", mFreeLotteryTime.ToString());
        }
    }

    long mFreeGiftTime;
    public long FreeGiftTime {
        get { return mFreeGiftTime; }
        set {
            mFreeGiftTime = value;
            PlayerPrefs.SetString("GiftTime", mFreeGiftTime.ToString());
        }
    }

    // gift day
    int mFreeGiftDay;
    public int FreeGiftDay {
        get { return mFreeGiftDay; }
        set {
            mFreeGiftDay = value;
            PlayerPrefs.SetInt("FreeGiftDay", mFreeGiftDay);
        }
    }
    int mFreeGiftDayCount = 0;
    public int FreeGiftDayCount {
        get { return mFreeGiftDayCount; }
        set {
            mFreeGiftDayCount = value;
            PlayerPrefs.SetInt("FreeGiftDayCount", mFreeGiftDayCount);
        }
    }

    /// <summary>
    /// Public counters: GetBallNum and GetBlockNum are owned counts, AllBallNum and AllBlockNum are
    /// owned plus not-owned counts, all rebuilt by InitData.
    /// </summary>
    public int GetBallNum;
    public int GetBlockNum;
    public int AllBallNum;
    public int AllBlockNum;
    public int LotteryCount;
    public ConfigItem ConfigData;

    int mMaxTaskId;

    /// <summary>
    /// Rebuilds all state from PlayerPrefs. It must run once per session and before other calls.
    /// Each run also increments and saves OpenTimes.
    /// </summary>
    public void InitData()
    {
        mMaxTaskId = -1;

        // With no saved value, the starting gold is the default given here.
        mGold = PlayerPrefs.GetInt("Gold", 999999999);
        // Starts as every shop id; owned ids are taken out below, so what is left is exactly the
        // not-owned set.
        mNotGetItemList = DataManager.GetShopIdList();
        mItemIdDic = new Dictionary<int, bool>();
        // Saved items are ids joined by '_'. The default "1_1001" gives a new player ball 1 and
        // block 1001, which match the Ball and Block defaults below. A repeated id would make
        // Dictionary.Add throw.
        string items = PlayerPrefs.GetString("Items", "1_1001");
        mGetBallIdList = new List<int>();
        mGetBlockIdList = new List<int>();

        ConfigData = SingletonUnity<ConfigItem>.Instance;

        if (!string.IsNullOrEmpty(items)) {
            string[] ids = items.Split('_');
            int id;
            for (int i = 0;i < ids.Length; i++) {
                id = int.Parse(ids[i]);
                mItemIdDic.Add(id, true);
                mNotGetItemList.Remove(id);

                // Owned ids are removed from the shared config's first-unlock lists, so
                // GetRandomBall200Id and GetRandomBall400Id won't offer them again; this changes
                // the ConfigItem singleton itself.
                if (ConfigData.FirstUnlock400Ball.Contains(id)) {
                    ConfigData.FirstUnlock400Ball.Remove(id);
                } else if (ConfigData.FirstUnlock200Ball.Contains(id)) {
                    ConfigData.FirstUnlock200Ball.Remove(id);
                }

                if (id < 1000) {
                    GetBallNum++;
                    mGetBallIdList.Add(id);
                } else if (id < 2000) {
                    GetBlockNum++;
                    mGetBlockIdList.Add(id);
                } else if (id < 2500) {
                    GetBallNum++;
                    mGetBallIdList.Add(id);
                } else {
                    GetBlockNum++;
                    mGetBlockIdList.Add(id);
                }
            }
        }
        // Ids above 2000 sort first, highest first; all others follow in ascending order. Example:
        // [1, 2100, 5, 2300] becomes [2300, 2100, 1, 5].
        mGetBallIdList.Sort((x, y) =>
            {
                if (x > 2000 && y > 2000) {
                    return y - x;
                } else if (x > 2000 && y < 2000) {
                    return -1;
                } else if (x < 2000 && y > 2000) {
                    return 1;
                } else {
                    return x - y;
                }
            });
        mGetBlockIdList.Sort((x, y) =>
            {
                if (x > 2000 && y > 2000) {
                    return y - x;
                } else if (x > 2000 && y < 2000) {
                    return -1;
                } else if (x < 2000 && y > 2000) {
                    return 1;
                } else {
                    return x - y;
                }
            });

        mNotGetBall200List = new List<int>();
        mNotGetBall400List = new List<int>();
        mNotGetBlock200List = new List<int>();
        mNotGetBlock400List = new List<int>();

        // The counts start at zero so that a second InitData call doesn't add to old totals;
        // GetBallNum and GetBlockNum are not reset here.
        AllBallNum = 0;
        AllBlockNum = 0;
        for (int i = 0;i < mNotGetItemList.Count; i++)
        {
            if (mNotGetItemList[i] < 500) {
                mNotGetBall400List.Add(mNotGetItemList[i]);
                AllBallNum++;
            } else if (mNotGetItemList[i] < 1000) {
                mNotGetBall200List.Add(mNotGetItemList[i]);
                AllBallNum++;
            } else if (mNotGetItemList[i] < 1500) {
                mNotGetBlock400List.Add(mNotGetItemList[i]);
                AllBlockNum++;
            } else if (mNotGetItemList[i] < 2000) {
                mNotGetBlock200List.Add(mNotGetItemList[i]);
                AllBlockNum++;
            } else if (mNotGetItemList[i] < 2500) {
                // Ids from 2000 upward are counted in the totals but placed in no lottery pool.
                AllBallNum++;
            } else if (mNotGetItemList[i] < 3000) {
                AllBlockNum++;
            }
        }
        // Totals include owned items: for example, 40 not-owned balls plus 5 owned gives
        // AllBallNum 45.
        AllBallNum += GetBallNum;
        AllBlockNum += GetBlockNum;


        // 抽卡概率
        FlashLotteryList();

        mCurBlock = PlayerPrefs.GetInt("Block", 1001);
        mCurBall = PlayerPrefs.GetInt("Ball", 1);

        mTaskValDic = new Dictionary<int, int>();
        mTaskDataList = new List<TaskData>();

        // Saved format is "id_value;id_value". Each id must exist in the task table and appear
        // only once, since Dictionary.Add rejects repeats.
        string tasks = PlayerPrefs.GetString("Task", string.Empty);
        if (!string.IsNullOrEmpty(tasks)) {
            string[] ss = tasks.Split(';');
            for (int i = 0; i < ss.Length; i++) {
                string[] ss2 = ss[i].Split('_');
                int taskId = int.Parse(ss2[0]);
                mTaskValDic.Add(taskId, int.Parse(ss2[1]));
                mTaskDataList.Add(DataManager.GetTaskDataById(taskId));
                if (taskId > mMaxTaskId) {
                    mMaxTaskId = taskId;
                }
            }
        } else {
            // A fresh profile starts with tasks 1, 2 and 3 at zero progress; mMaxTaskId 3 makes
            // FinishTask hand out task 4 next.
            mTaskValDic.Add(1, 0);
            mTaskValDic.Add(2, 0);
            mTaskValDic.Add(3, 0);
            mTaskDataList.Add(DataManager.GetTaskDataById(1));
            mTaskDataList.Add(DataManager.GetTaskDataById(2));
            mTaskDataList.Add(DataManager.GetTaskDataById(3));
            mMaxTaskId = 3;
        }

        // Depends on the dictionaries the constructor created; it either restores today's daily
        // tasks or rolls new ones.
        InitDailyTask();

        mBestScores = PlayerPrefs.GetInt("BestScores", 0);
        mCurLevel = PlayerPrefs.GetInt("Level", 1);
        mFreeLotteryTime = long.Parse(PlayerPrefs.GetString("LotteryTime", "0"));
        mFreeGiftTime = long.Parse(PlayerPrefs.GetString("GiftTime", "0"));
        mFreeGiftDayCount = PlayerPrefs.GetInt("FreeGiftDayCount", 0);
        mFreeGiftDay = PlayerPrefs.GetInt("FreeGiftDay", 0);
        LotteryCount = PlayerPrefs.GetInt("LotteryCount", 0);
        OpenTimes = PlayerPrefs.GetInt("OpenTimes", 0);
        OpenTimes += 1;
        PlayerPrefs.SetInt("OpenTimes", OpenTimes);
        WinTimes = PlayerPrefs.GetInt("WinTimes", 0);
        ShowRateFlag = false;
    }

    public Dictionary<int, bool> DailyTaskFinishFlagDic;
    int DailyTaskDayCount;
    /// <summary>
    /// A day number is whole ticks divided by DAY. A stored day equal to today restores flags and
    /// progress; any other value, including the 0 default on first run, rolls a new set through
    /// FreshDailyTask.
    /// </summary>
    public void InitDailyTask()
    {
        DailyTaskDayCount = PlayerPrefs.GetInt("DailyTaskDayCount");
        int curDay = (int)(TimeTools.GetCurSystemTimeTicks() / TimeTools.DAY);
        if (DailyTaskDayCount == curDay)
        {
            // The flag string holds "id_0" or "id_1" pairs separated by ';', including the
            // finish-all entry written by FreshDailyTask; an empty string would fail int.Parse.
            string flags = PlayerPrefs.GetString("DailyTaskFinishFlag");
            foreach (string s in flags.Split(';'))
            {
                string[] ss = s.Split('_');
                DailyTaskFinishFlagDic.Add(int.Parse(ss[0]), int.Parse(ss[1]) == 1);
            }

            mDailyTaskValDic.Clear();
            mDailyTaskDataList.Clear();

            {
                string tasks = PlayerPrefs.GetString("DailyTask", string.Empty);
                if (!string.IsNullOrEmpty(tasks)) {
                    string[] ss = tasks.Split(';');
                    for (int i = 0; i < ss.Length; i++) {
                        string[] ss2 = ss[i].Split('_');
                        int taskId = int.Parse(ss2[0]);
                        mDailyTaskValDic.Add(taskId, int.Parse(ss2[1]));
                        mDailyTaskDataList.Add(DataManager.GetTaskDataById(taskId));
                    }
                } else {
                    // Fallback when flags exist but no progress string does; note that no matching
                    // finish flags are added for 201 to 203 here.
                    mDailyTaskValDic.Add(201, 0);
                    mDailyTaskValDic.Add(202, 0);
                    mDailyTaskValDic.Add(203, 0);
                    mDailyTaskDataList.Add(DataManager.GetTaskDataById(201));
                    mDailyTaskDataList.Add(DataManager.GetTaskDataById(202));
                    mDailyTaskDataList.Add(DataManager.GetTaskDataById(203));
                }
            }
        } else {
            FreshDailyTask();
        }
    }

    Dictionary<int, int> mDailyTaskValDic;
    public Dictionary<int, int> DailyTaskValDic {
        get {
            return mDailyTaskValDic;
        }
    }
    List<TaskData> mDailyTaskDataList;
    public List<TaskData> DailyTaskDataList
    {
        get {
            return mDailyTaskDataList;
        }
    }

    /// <summary>
    /// Returns true when a reward can be claimed: any task at or past its target with its flag
    /// still false, or every task flagged while the finish-all flag is still false. Each task id
    /// and the finish-all id must be keys in both dictionaries, or the lookup throws.
    /// </summary>
    public bool IsDailyTaskComplete()
    {
        bool allFinish = true;
        for (int i = 0; i < mDailyTaskDataList.Count; i++)
        {
            if (mDailyTaskValDic[mDailyTaskDataList[i].ID] >= mDailyTaskDataList[i].Param && !DailyTaskFinishFlagDic[mDailyTaskDataList[i].ID])
            {
                return true;
            }
            if (!DailyTaskFinishFlagDic[mDailyTaskDataList[i].ID])
            {
                allFinish = false;
            }
        }
        if (allFinish && !DailyTaskFinishFlagDic[GameDefine.DAILY_TASK_FINISH_ALL_ID])
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Meant for polling. It returns true only on the first call after the day number changes,
    /// because FreshDailyTask stores the new day.
    /// </summary>
    public bool CheckDailyTask()
    {
        int curDay = (int)(TimeTools.GetCurSystemTimeTicks() / TimeTools.DAY);
        if (DailyTaskDayCount == curDay)
        {
            return false;
        }
        else
        {
            FreshDailyTask();
            return true;
        }
    }
    /// <summary>
    /// Rolls three daily tasks from the inclusive range DailyTaskRandomMin to DailyTaskRandomMax.
    /// No id and no task Type may appear twice, and progress and finish flags are reset and saved.
    /// </summary>
    public void FreshDailyTask()
    {
        DailyTaskDayCount = (int)(TimeTools.GetCurSystemTimeTicks() / TimeTools.DAY);
        PlayerPrefs.SetInt("DailyTaskDayCount", DailyTaskDayCount);
        DailyTaskFinishFlagDic.Clear();
        mDailyTaskValDic.Clear();
        mDailyTaskDataList.Clear();
        sb.Length = 0;
        for (int i = 0; i < 3; i++)
        {
            // The +1 is needed because Unity's integer Random.Range excludes its upper bound.
            int id = UnityEngine.Random.Range(GameDefine.DailyTaskRandomMin, GameDefine.DailyTaskRandomMax + 1);
            TaskData data = DataManager.GetTaskDataById(id);
            // 避免重复
            bool isRepeat = false;
            for (int j = 0; j < mDailyTaskDataList.Count; j++)
            {
                if (mDailyTaskDataList[j].Type == data.Type)
                {
                    isRepeat = true;
                    break;
                }
            }
            if (!mDailyTaskValDic.ContainsKey(id) && !isRepeat)
            {
                mDailyTaskValDic.Add(id, 0);
            }
            else
            {
                // On a clash, step to the next id and wrap at the top. With Min 201 and Max 210,
                // id 210 gives (210 - 201 + 1) % 10 + 201 = 201.
                while (mDailyTaskValDic.ContainsKey(id) || isRepeat)
                {
                    id = (id - GameDefine.DailyTaskRandomMin + 1) % (GameDefine.DailyTaskRandomMax - GameDefine.DailyTaskRandomMin + 1) + GameDefine.DailyTaskRandomMin;
                    data = DataManager.GetTaskDataById(id);

                    isRepeat = false;
                    for (int j = 0; j < mDailyTaskDataList.Count; j++)
                    {
                        if (mDailyTaskDataList[j].Type == data.Type)
                        {
                            isRepeat = true;
                            break;
                        }
                    }
                }
                mDailyTaskValDic.Add(id, 0);
            }
            mDailyTaskDataList.Add(data);
            DailyTaskFinishFlagDic.Add(id, false);
            // Build "id_0;" entries in pick order; the finish-all entry is added after the loop
            // with no trailing ';'.
            sb.AppendFormat("{0}_{1};", id, 0);
        }
        DailyTaskFinishFlagDic.Add(GameDefine.DAILY_TASK_FINISH_ALL_ID, false);
        sb.AppendFormat("{0}_{1}", GameDefine.DAILY_TASK_FINISH_ALL_ID, 0);

        // The flag string must be read from sb before SaveDailyTask, because SaveDailyTask clears
        // and reuses the same builder.
        PlayerPrefs.SetString("DailyTaskFinishFlag", sb.ToString());
        SaveDailyTask();
    }

    /// <summary>
    /// Removes each lottery category whose not-owned pool is empty, from both the type list and the
    /// config's LotteryRate1. Only the first matching rate entry is removed, and removing a type
    /// already gone does nothing. If the lottery screen exists, it is then asked to refresh its
    /// odds.
    /// </summary>
    public void FlashLotteryList()
    {
        if (mNotGetBlock400List.Count == 0) {
            mLotteryItemTypeList.Remove(LOTTERY_ITEM_TYPE.BLOCK_400);
            for (int i = 0; i < ConfigData.LotteryRate1.Count; i++) {
                if (ConfigData.LotteryRate1[i].Key == LOTTERY_ITEM_TYPE.BLOCK_400) {
                    ConfigData.LotteryRate1.RemoveAt(i);
                    break;
                }
            }
        }
        if (mNotGetBlock200List.Count == 0) {
            mLotteryItemTypeList.Remove(LOTTERY_ITEM_TYPE.BLOCK_200);
            for (int i = 0; i < ConfigData.LotteryRate1.Count; i++) {
                if (ConfigData.LotteryRate1[i].Key == LOTTERY_ITEM_TYPE.BLOCK_200) {
                    ConfigData.LotteryRate1.RemoveAt(i);
                    break;
                }
            }
        }
        if (mNotGetBall400List.Count == 0) {
            mLotteryItemTypeList.Remove(LOTTERY_ITEM_TYPE.BALL_400);
            for (int i = 0; i < ConfigData.LotteryRate1.Count; i++) {
                if (ConfigData.LotteryRate1[i].Key == LOTTERY_ITEM_TYPE.BALL_400) {
                    ConfigData.LotteryRate1.RemoveAt(i);
                    break;
                }
            }
        }
        if (mNotGetBall200List.Count == 0) {
            mLotteryItemTypeList.Remove(LOTTERY_ITEM_TYPE.BALL_200);
            for (int i = 0; i < ConfigData.LotteryRate1.Count; i++) {
                if (ConfigData.LotteryRate1[i].Key == LOTTERY_ITEM_TYPE.BALL_200) {
                    ConfigData.LotteryRate1.RemoveAt(i);
                    break;
                }
            }
        }
        if (SingletonUnity<LotteryRootLogic>.Exists) {
            SingletonUnity<LotteryRootLogic>.Instance.UpdateLotteryRate();
        }
    }

    public void SetLotteryCount(int count)
    {
        LotteryCount = count;
        PlayerPrefs.SetInt("LotteryCount", count);
    }

    public void SetLevel(int level)
    {
        mCurLevel = level;
        PlayerPrefs.SetInt("Level", mCurLevel);
    }

    public void SetBall(int id)
    {
        mCurBall = id;
        PlayerPrefs.SetInt("Ball", mCurBall);
    }

    public void SetBlock(int id)
    {
        mCurBlock = id;
        PlayerPrefs.SetInt("Block", mCurBlock);
    }

    public void SetGold(int val)
    {
        mGold = val;
        PlayerPrefs.SetInt("Gold", mGold);
    }

    /// <summary>
    /// Only checks that gold covers the cost; no gold is taken off here.
    /// </summary>
    public bool SetBuyItem(ShopData data)
    {
        if (mGold < data.Cost) {
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Records an item as owned and can also equip it. A new id is removed from its not-owned pool
    /// and from the first-unlock list, counted, added to the owned list, re-sorted and saved, and
    /// the lottery is refreshed. An id already owned only goes through the equip step. Equipping
    /// stores the id as pending and notifies the ball view or the board.
    /// </summary>
    public void SetGetItem(int id, bool isEquip)
    {
        if (!mItemIdDic.ContainsKey(id))
        {
            mItemIdDic.Add(id, true);
            mNotGetItemList.Remove(id);
            // These bands match the pool split in InitData: below 500 is Ball400, below 1000 is
            // Ball200, below 1500 is Block400, below 2000 is Block200.
            if (id < 500) {
                mNotGetBall400List.Remove(id);
                if (ConfigData.FirstUnlock400Ball.Contains(id)) {
                    ConfigData.FirstUnlock400Ball.Remove(id);
                }
                GetBallNum++;
                mGetBallIdList.Add(id);
                if (isEquip) {
                    // The ball is only marked pending here; the BallId getter applies it the next
                    // time it is read, presumably during FlashPlayerBall.
                    mNewBallId = id;
                    SingletonUnity<MainRootLogic>.Instance.FlashPlayerBall();
                }
            } else if (id < 1000) {
                mNotGetBall200List.Remove(id);
                if (ConfigData.FirstUnlock200Ball.Contains(id)) {
                    ConfigData.FirstUnlock200Ball.Remove(id);
                }
                GetBallNum++;
                mGetBallIdList.Add(id);
                if (isEquip) {
                    mNewBallId = id;
                    SingletonUnity<MainRootLogic>.Instance.FlashPlayerBall();
                }
            } else if (id < 1500) {
                mNotGetBlock400List.Remove(id);
                GetBlockNum++;
                mGetBlockIdList.Add(id);
                if (isEquip) {
                    mNewBlockId = id;
                    SingletonUnity<BoardLineManager>.Instance.Reset(BlockId);
                }
            } else if (id < 2000) {
                mNotGetBlock200List.Remove(id);
                GetBlockNum++;
                mGetBlockIdList.Add(id);
                if (isEquip) {
                    mNewBlockId = id;
                    SingletonUnity<BoardLineManager>.Instance.Reset(BlockId);
                }
            } else if (id < 2500) {
                if (ConfigData.FirstUnlock200Ball.Contains(id)) {
                    ConfigData.FirstUnlock200Ball.Remove(id);
                }
                GetBallNum++;
                mGetBallIdList.Add(id);
                if (isEquip) {
                    mNewBallId = id;
                    SingletonUnity<MainRootLogic>.Instance.FlashPlayerBall();
                }
            } else {
                GetBlockNum++;
                mGetBlockIdList.Add(id);
                if (isEquip) {
                    mNewBlockId = id;
                    SingletonUnity<BoardLineManager>.Instance.Reset(BlockId);
                }
            }

            mGetBallIdList.Sort((x, y) =>
                {
                    if (x > 2000 && y > 2000) {
                        return y - x;
                    } else if (x > 2000 && y < 2000) {
                        return -1;
                    } else if (x < 2000 && y > 2000) {
                        return 1;
                    } else {
                        return x - y;
                    }
                });
            mGetBlockIdList.Sort((x, y) =>
                {
                    if (x > 2000 && y > 2000) {
                        return y - x;
                    } else if (x > 2000 && y < 2000) {
                        return -1;
                    } else if (x < 2000 && y > 2000) {
                        return 1;
                    } else {
                        return x - y;
                    }
                });

            FlashLotteryList();

            // Owned ids are rewritten joined by '_', the format InitData parses. The list can't be
            // empty here because this id was just added.
            List<int> ids = new List<int>(mItemIdDic.Keys);
            sb.Length = 0;
            sb.AppendFormat("{0}", ids[0]);
            for (int i = 1; i < ids.Count; i++) {
                sb.AppendFormat("_{0}", ids[i]);
            }
            PlayerPrefs.SetString("Items", sb.ToString());
        }
        else
        {
            // For an already-owned item only the equip request matters; ids below 1000 count as
            // balls here, since the 500 split only chooses a lottery pool.
            if (isEquip) {
                if (id < 1000) {
                    mNewBallId = id;
                    SingletonUnity<MainRootLogic>.Instance.FlashPlayerBall();
                } else if (id < 2000) {
                    mNewBlockId = id;
                    SingletonUnity<BoardLineManager>.Instance.Reset(BlockId);
                } else if (id < 2500) {
                    mNewBallId = id;
                    SingletonUnity<MainRootLogic>.Instance.FlashPlayerBall();
                } else {
                    mNewBlockId = id;
                    SingletonUnity<BoardLineManager>.Instance.Reset(BlockId);
                }
            }
        }
    }

    /// <summary>
    /// While fewer than FirstUnlockBallNum balls are owned and the config's first-unlock list still
    /// has ids, the draw comes from that list; otherwise it comes from the not-owned 200 pool.
    /// Returns -1 when nothing is left.
    /// </summary>
    public int GetRandomBall200Id()
    {
        if (GetBallNum < ConfigData.FirstUnlockBallNum && ConfigData.FirstUnlock200Ball.Count > 0) {
            return ConfigData.FirstUnlock200Ball[Random.Range(0, ConfigData.FirstUnlock200Ball.Count)];
        } else {
            if (mNotGetBall200List.Count > 0)
                return mNotGetBall200List[Random.Range(0, mNotGetBall200List.Count)];
            return -1;
        }
    }
    public int GetRandomBall400Id()
    {
        if (GetBallNum < ConfigData.FirstUnlockBallNum && ConfigData.FirstUnlock400Ball.Count > 0) {
            return ConfigData.FirstUnlock400Ball[Random.Range(0, ConfigData.FirstUnlock400Ball.Count)];
        } else {
            if (mNotGetBall400List.Count > 0)
                return mNotGetBall400List[Random.Range(0, mNotGetBall400List.Count)];
            return -1;
        }
    }
    /// <summary>
    /// Returns -1 when every block in this pool is owned; callers must handle -1.
    /// </summary>
    public int GetRandomBlock200Id()
    {
        if (mNotGetBlock200List.Count > 0)
            return mNotGetBlock200List[Random.Range(0, mNotGetBlock200List.Count)];

        return -1;
    }
    public int GetRandomBlock400Id()
    {
        if (mNotGetBlock400List.Count > 0)
            return mNotGetBlock400List[Random.Range(0, mNotGetBlock400List.Count)];

        return -1;
    }
    public int GetRandomItemId()
    {
        if (mNotGetItemList.Count > 0)
            return mNotGetItemList[Random.Range(0, mNotGetItemList.Count)];

        return -1;
    }

    public bool IsHaveItem(int id) {
        return mItemIdDic.ContainsKey(id);
    }

    int[] mTaskValList;
    Dictionary<int, int> mTaskValDic;
    List<TaskData> mTaskDataList;
    public int[] TaskValList {
        get { return mTaskValList; }
    }
    public Dictionary<int, int> TaskValDic {
        get { return mTaskValDic; }
    }
    public List<TaskData> TaskDataList {
        get { return mTaskDataList; }
    }

    /// <summary>
    /// Adds to a per-round counter; the type must be 0 to 6 to fit the seven-slot array.
    /// </summary>
    public void AddTempTaskVal(int type,int addVal = 1)
    {
        TaskValList[type] += addVal;
    }

    public void ClearTempTaskVal()
    {
        for (int i = 0;i < TaskValList.Length; i++) {
            TaskValList[i] = 0;
        }
    }

    /// <summary>
    /// Writes "id_value" pairs joined by ';'. The trailing ';' is cut by shortening the builder by
    /// one. With no tasks nothing is written, so the old saved string stays.
    /// </summary>
    public void SaveTask()
    {
        if (mTaskValDic.Count > 0) {
            sb.Length = 0;
            List<int> keys = new List<int>(mTaskValDic.Keys);
            for (int i = 0; i < keys.Count; i++) {
                sb.AppendFormat("{0}_{1};", keys[i], mTaskValDic[keys[i]]);
            }
            sb.Length = sb.Length - 1;
            PlayerPrefs.SetString("Task", sb.ToString());
        }
    }

    public void SaveDailyTask()
    {
        if (mDailyTaskValDic.Count > 0) {
            sb.Length = 0;
            List<int> keys = new List<int>(mDailyTaskValDic.Keys);
            for (int i = 0; i < keys.Count; i++) {
                sb.AppendFormat("{0}_{1};", keys[i], mDailyTaskValDic[keys[i]]);
            }
            sb.Length = sb.Length - 1;
            PlayerPrefs.SetString("DailyTask", sb.ToString());
        }
    }

    /// <summary>
    /// Applies each task's value by index (valList must be at least as long as dataList) and adds
    /// up the gold of the tasks that completed. After delayTime it either shows the reward screen
    /// and calls onFinish(true) when it closes, or calls onFinish(false). The gold is only passed
    /// to the reward screen here.
    /// </summary>
    public bool SetTaskVal(List<TaskData> dataList, List<int> valList, float delayTime, GameDefine.BoolParamFunc onFinish)
    {
        int addGold = 0;
        for (int i = 0;i < dataList.Count; i++) {
            if (SetTaskVal(dataList[i], valList[i])) {
                addGold += dataList[i].Reward;
            }
        }

        if (addGold > 0) {
            vp_Timer.In(delayTime,
                delegate()
                {
                    SingletonUnity<UIManager>.Instance.ShowUI(UIInfo.GetRewardRoot,
                        delegate (bool root, object param) {
                            SingletonUnity<GetRewardLogic>.Instance.Reset(SHOP_TYPE.GOLD, addGold, true, () => {
                                if (onFinish != null) {
                                    onFinish(true);
                                }
                            });
                        });
                });
            return true;
        } else {
            vp_Timer.In(delayTime, () => { if (onFinish != null) { onFinish(false); } });
            return false;
        }
    }

    /// <summary>
    /// Has no side effects: it reports whether at least one task would complete with the given
    /// values, using the same Param &lt;= value test as SetTaskVal.
    /// </summary>
    public bool PreCheckTask(List<TaskData> dataList, List<int> valList)
    {
        for (int i = 0;i < dataList.Count; i++) {
            if (dataList[i].Param <= valList[i]) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same completion logic without the delayed UI; returns the total reward, 0 if nothing
    /// completed.
    /// </summary>
    public int SetTaskVal(List<TaskData> dataList, List<int> valList)
    {
        int addGold = 0;
        for (int i = 0;i < dataList.Count; i++) {
            if (SetTaskVal(dataList[i], valList[i])) {
                addGold += dataList[i].Reward;
            }
        }

        return addGold;
    }

    /// <summary>
    /// Reaching Param finishes the task. Otherwise, a RoundLimit of 0 keeps the value as progress,
    /// and any other RoundLimit resets progress to 0, so the target must be reached in one round.
    /// Progress changes here stay in memory until SaveTask runs.
    /// </summary>
    bool SetTaskVal(TaskData data, int val)
    {
        if (data.Param <= val) {
            FinishTask(data.ID);
            return true;
        } else {
            if (data.RoundLimit == 0) {
                mTaskValDic[data.ID] = val;
            } else {
                mTaskValDic[data.ID] = 0;
            }
            return false;
        }
    }

    public bool SetBestScores(int val)
    {
        // Only a strictly higher score counts; it is saved, sent to the ranking controller, and
        // raises NewRecordFlag.
        if (val > mBestScores) {
            mBestScores = val;
            PlayerPrefs.SetInt("BestScores", val);

            SingletonDontDestoryUnity<GameManager>.Instance.RankingCtl.UpdatePlayerScores(mBestScores);
            NewRecordFlag = true;
            return true;
        }
        return false;
    }

    public bool NewRecordFlag = false;

    /// <summary>
    /// Removes a finished task and puts its replacement at the same list position. Sequential ids
    /// are used until mMaxTaskId reaches GameDefine.MaxTaskId, and then random ids from the task
    /// random range, moving to the next id with wrap-around on a clash. If the id isn't in the
    /// list, nothing is inserted, but the dictionary entry is still removed and the task list is
    /// saved.
    /// </summary>
    void FinishTask(int taskId)
    {
        mTaskValDic.Remove(taskId);
        int index = -1;
        for (int i = mTaskDataList.Count - 1; i >= 0; i--)
        {
            if (mTaskDataList[i].ID == taskId)
            {
                index = i;
                mTaskDataList.RemoveAt(i);
                break;
            }
        }

        if (index > -1) {
            if (mMaxTaskId >= GameDefine.MaxTaskId) {
                int id = UnityEngine.Random.Range(GameDefine.TaskRandomMin, GameDefine.TaskRandomMax + 1);
                if (!mTaskValDic.ContainsKey(id)) {
                    mTaskValDic.Add(id, 0);
                } else {
                    while (mTaskValDic.ContainsKey(id)) {
                        id = (id - GameDefine.TaskRandomMin + 1) % (GameDefine.TaskRandomMax - GameDefine.TaskRandomMin + 1) + GameDefine.TaskRandomMin;
                    }
                    mTaskValDic.Add(id, 0);
                }
                mTaskDataList.Insert(index, DataManager.GetTaskDataById(id));
            } else { 
                // Sequential mode: with mMaxTaskId 3, finishing any task adds task 4 at zero
                // progress.
                mMaxTaskId++;
                mTaskValDic.Add(mMaxTaskId, 0);
                mTaskDataList.Insert(index, DataManager.GetTaskDataById(mMaxTaskId));
            }
        }
        
        SaveTask();
        Platform.flurryLogEventMap(401, taskId.ToString());
    }

    /// <summary>
    /// Marks a daily task claimed and rewrites the whole flag string in list order, with the
    /// finish-all entry last. Passing the finish-all id works because the dictionary indexer sets
    /// or adds.
    /// </summary>
    public void FinishDailyTask(int taskId)
    {
        DailyTaskFinishFlagDic[taskId] = true;

        sb.Length = 0;
        for (int i = 0; i < mDailyTaskDataList.Count; i++) {
            sb.AppendFormat("{0}_{1};", mDailyTaskDataList[i].ID, DailyTaskFinishFlagDic[mDailyTaskDataList[i].ID] ? 1 : 0);
        }
        sb.AppendFormat("{0}_{1}", GameDefine.DAILY_TASK_FINISH_ALL_ID, DailyTaskFinishFlagDic[GameDefine.DAILY_TASK_FINISH_ALL_ID] ? 1 : 0);

        PlayerPrefs.SetString("DailyTaskFinishFlag", sb.ToString());
    }

    /// <summary>
    /// Returns the ticks elapsed since the stored gift time, cast to int: with now 5000 and stored
    /// 2000 it returns 3000. A stored time later than now returns int.MaxValue instead of a
    /// negative value.
    /// </summary>
    public int GetFreeGiftRemainTime()
    {
        int remainTime = (int)(TimeTools.GetCurSystemTimeTicks() - mFreeGiftTime);
        if (remainTime < 0)
            remainTime = int.MaxValue;
        return remainTime;
    }

    /// <summary>
    /// Same elapsed-time rule as GetFreeGiftRemainTime, applied to the free lottery time.
    /// </summary>
    public int GetFreeLotteryRemainTime()
    {
        int remainTime = (int)(TimeTools.GetCurSystemTimeTicks() - mFreeLotteryTime);
        if (remainTime < 0)
            remainTime = int.MaxValue;
        return remainTime;
    }

    #region 播放背景音乐
    public int CurBGMId;
    /// <summary>
    /// Picks track 1 to 3 and never repeats the current one. On a repeat, (CurBGMId + 1) % 3 + 1
    /// maps 1 to 3, 2 to 1 and 3 to 2.
    /// </summary>
    public void ChangeBGM()
    {
        int id = 0;
        id = Random.Range(1, 4);
        if (id == CurBGMId) {
            id = (CurBGMId + 1) % 3 + 1;
        }
        CurBGMId = id;
        SingletonDontDestoryUnity<SoundManager>.Instance.PlayBGMusic(CurBGMId, 0.5f, 0.5f);
    }
    #endregion

    public int OpenTimes;
    public int WinTimes;
    public bool ShowRateFlag;

    public GameDefine.NoParamFunc ShowMainMenuAction;

    /// <summary>
    /// Bonus grows linearly with the number of owned skins, ball and block together.
    /// </summary>
    public float GetSkinAddition()
    {
        return (GetBallIdList.Count + GetBlockIdList.Count) * GameDefine.SkinAddition;
    }

    /// <summary>
    /// Converts the ball share of the bonus to a whole percent, rounded down; for example, 3 balls
    /// at a SkinAddition of 0.5 gives 150.
    /// </summary>
    public int GetBallAddtionInt()
    {
        return Mathf.FloorToInt(GetBallIdList.Count * GameDefine.SkinAddition * 100.0f);
    }

    public int GetBlockAddtionInt()
    {
        return Mathf.FloorToInt(GetBlockIdList.Count * GameDefine.SkinAddition * 100.0f);
    }
}
