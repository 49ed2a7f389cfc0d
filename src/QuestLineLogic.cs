/*
 * Fills in one daily-task row from a TaskData and the player's progress and claimed-flag
 * dictionaries, which are read by task ID. Reset stores the data and callback for the claim
 * button. The row shows one of three states: claimed, ready to claim, or in progress.
 * OnClickFinishBtn records the claim and passes the reward and FinishObj to the callback.
 */
using UnityEngine;
using static GameDefine;

public class QuestLineLogic : MonoBehaviour
{
    public UILabel TaskInfoLabel;
    public UILabel TaskParamLabel;
    public UISlider TaskPercentSlider;
    public UILabel ScoresLabel;
    public UILabel ScoresLabel2;
    public GameObject FullObj;
    public GameObject FinishObj;
    public GameObject FinishRoot;
    public GameObject NotFinishRoot;

    TaskData mCurTaskData;
    PlayerDataManager PlayerData;
    IntObjFunc onClickFinish;

    public void Reset(TaskData taskData, PlayerDataManager playerData, IntObjFunc func)
    {
        TaskInfoLabel.text = taskData.Text;
        PlayerData = playerData;
        mCurTaskData = taskData;
        onClickFinish = func;
        // Both dictionaries are indexed by the task ID, so Reset expects an entry for it in each.
        int cur = playerData.DailyTaskValDic[taskData.ID];
        int param = taskData.Param;
        TaskParamLabel.text = string.Format("{0}/{1}", cur, param);
        ScoresLabel.text = mCurTaskData.Reward.ToString();
        ScoresLabel2.text = mCurTaskData.Reward.ToString();

        if (PlayerData.DailyTaskFinishFlagDic[mCurTaskData.ID])
        {
            FinishObj.SetActive(true);
            TaskPercentSlider.value = 1f;
            NotFinishRoot.SetActive(false);
            FinishRoot.SetActive(true);
            FullObj.SetActive(true);
        }
        else
        {
            FinishObj.SetActive(false);
            // A row that met its goal but was not claimed looks full too; only FinishObj sets it
            // apart from a claimed one.
            if (cur >= param)
            {
                TaskPercentSlider.value = 1f;
                NotFinishRoot.SetActive(false);
                FinishRoot.SetActive(true);
                FullObj.SetActive(true);
            }
            else
            {
                // Float division gives the fraction: 3 of 10 sets the slider to 0.3. This runs
                // only when cur < param, so a param of 0 with non-negative progress never reaches
                // it.
                TaskPercentSlider.value = (float)cur / (float)param;
                NotFinishRoot.SetActive(true);
                FinishRoot.SetActive(false);
                FullObj.SetActive(false);
            }
        }
    }

    public void OnClickFinishBtn()
    {
        // Claim is checked again against the claimed flag and current progress, so a row drawn
        // earlier cannot claim twice or before the goal is reached.
        if (!PlayerData.DailyTaskFinishFlagDic[mCurTaskData.ID] && PlayerData.DailyTaskValDic[mCurTaskData.ID] >= mCurTaskData.Param)//可以领取
        {
            // The claim is recorded before the callback runs, so the callback already sees the
            // task as finished.
            PlayerData.FinishDailyTask(mCurTaskData.ID);
            FinishObj.SetActive(true);
            if (onClickFinish != null)
            {
                onClickFinish(mCurTaskData.Reward, FinishObj);
            }
        }
    }
}
