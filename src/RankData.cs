/*
 * One leaderboard row. Type 0 is the player, whose CurVal is set to TargetVal. Type 1 rivals move
 * linearly from 0.2 × sc to a fixed target over the round. Types 2 and 3 raise their target at
 * each SAVE_RANK_INTERVAL step and climb with up to 999 of random noise, and their CurVal never
 * goes down. Once IsStop is set, UpdateCur leaves CurVal unchanged for every type except the
 * player's. StopRank runs a last update and then freezes the row.
 */
using System;
using UnityEngine;
public class RankData
{
    public string Name;
    public int CurVal;
    public int TargetVal;
    public bool IsStop;
    public int Type = -1;
    /// <summary>
    /// The SAVE_RANK_INTERVAL step at which the target was last raised. -1 means none yet, so the
    /// first update always raises it.
    /// </summary>
    public int ChangeCount;
    public RankData(string name, int targetVal, int type)
    {
        this.Name = name;
        this.CurVal = 0;
        this.IsStop = false;
        this.Type = type;
        this.ChangeCount = -1;
        if (this.Type == 0)
        {
            this.TargetVal = targetVal;
            this.CurVal = this.TargetVal;
        }
        else if (this.Type == 2 || this.Type == 3)
        {
            // Types 2 and 3 ignore the given target and start at 0; UpdateCur draws their targets.
            this.TargetVal = 0;
        }
        else
        {
            this.TargetVal = targetVal;
        }
    }
    public RankData(string name, int targetVal, int curVal, int type, int changeCount)
    {
        this.Name = name;
        this.CurVal = curVal;
        this.TargetVal = targetVal;
        // A positive cur means SaveRankData wrote the row as stopped, because it writes 0 for
        // running rows.
        if (curVal > 0)
        {
            this.IsStop = true;
        }
        else
        {
            this.IsStop = false;
        }
        this.Type = type;
        this.ChangeCount = changeCount;
    }
    public void UpdateCur(long timeVal, int sc)
    {
        if (timeVal < 0L)
        {
            // A negative elapsed time is treated as 1.
            timeVal = 1L;
        }
        if (this.Type == 0)
        {
            this.CurVal = this.TargetVal;
        }
        else if (this.Type == 1)
        {
            if (sc < FakeRankingCtl.BEGIN_SCORES)
            {
                sc = FakeRankingCtl.BEGIN_SCORES;
            }
            if (!this.IsStop)
            {
                // Example with the defaults: target 6000, sc 5000 and timeVal 150 of 300 give
                // (6000 − 1000) × 0.5 + 1000 = 3500. Past the round length the factor caps at 1,
                // so CurVal reaches the target.
                this.CurVal = Mathf.FloorToInt((this.TargetVal - 0.2f * sc) * Mathf.Min(1f, (float)timeVal / (float)FakeRankingCtl.AWARD_INTERVAL) + 0.2f * sc);
            }
        }
        else if (this.Type == 2)
        {
            if (!this.IsStop)
            {
                // Integer division gives the step: timeVal 120 with an interval of 50 is step 2. A
                // new target is drawn only when the step passes ChangeCount, and the target never
                // decreases.
                if ((float)(timeVal / FakeRankingCtl.SAVE_RANK_INTERVAL) > (float)this.ChangeCount)
                {
                    int newTarget = Mathf.FloorToInt(UnityEngine.Random.Range(FakeRankingCtl.RankRate21, FakeRankingCtl.RankRate22) * sc);
                    this.TargetVal = Mathf.Max(this.TargetVal, newTarget);
                    this.ChangeCount = (int)(timeVal / FakeRankingCtl.SAVE_RANK_INTERVAL);
                }
                // Example: target 5500, sc 5000, RankSourceRate1 0.6, RankTimeRate 1 and timeVal
                // 150 of 300 give (5500 − 3000) × 0.5 + 3000 = 4250, before adding 0 to 999 of
                // noise.
                int newCur = Mathf.FloorToInt((this.TargetVal - FakeRankingCtl.RankSourceRate1 * sc) * Mathf.Min(FakeRankingCtl.RankTimeRate, FakeRankingCtl.RankTimeRate * (float)timeVal / (float)FakeRankingCtl.AWARD_INTERVAL) + FakeRankingCtl.RankSourceRate1 * sc);
                newCur += UnityEngine.Random.Range(0, 1000);
                this.CurVal = Mathf.Max(this.CurVal, newCur);
            }
        }
        else if (this.Type == 3 && !this.IsStop)
        {
            // Same rules as type 2, but with the RankRate3x range and RankSourceRate2.
            if ((float)(timeVal / FakeRankingCtl.SAVE_RANK_INTERVAL) > (float)this.ChangeCount)
            {
                int newTarget = Mathf.FloorToInt(UnityEngine.Random.Range(FakeRankingCtl.RankRate31, FakeRankingCtl.RankRate32) * sc);
                this.TargetVal = Mathf.Max(this.TargetVal, newTarget);
                this.ChangeCount = (int)(timeVal / FakeRankingCtl.SAVE_RANK_INTERVAL);
            }
            int newCur = Mathf.FloorToInt((this.TargetVal - FakeRankingCtl.RankSourceRate2 * sc) * Mathf.Min(FakeRankingCtl.RankTimeRate, FakeRankingCtl.RankTimeRate * (float)timeVal / (float)FakeRankingCtl.AWARD_INTERVAL) + FakeRankingCtl.RankSourceRate2 * sc);
            newCur += UnityEngine.Random.Range(0, 1000);
            this.CurVal = Mathf.Max(this.CurVal, newCur);
        }
    }
    public void StopRank(long timeVal, int sc)
    {
        // Takes one last value for timeVal before the row freezes.
        this.UpdateCur(timeVal, sc);
        this.IsStop = true;
    }
}
