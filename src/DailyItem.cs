/*
 * One cell of a daily reward row. The Set methods choose which of three child roots show for the
 * normal, current, finished and current-finished states, and Reset fills in the cell's value.
 */
using UnityEngine;

public class DailyItem : MonoBehaviour
{
    public GameObject NormalRoot;
    public GameObject CurDayRoot;
    public GameObject FinishRoot;

    public UILabel ValLabel;

    public GameObject TargetItemObj;
    public GameObject RootItemObj;

    public void SetNormal()
    {
        CurDayRoot.SetActive(false);
        NormalRoot.SetActive(true);
        FinishRoot.SetActive(false);
    }

    /// <summary>
    /// This activates the same roots as SetCurDayFinish, showing the current-day and finish roots
    /// together.
    /// </summary>
    public void SetFinish()
    {
        FinishRoot.SetActive(true);
        CurDayRoot.SetActive(true);
        NormalRoot.SetActive(false);
    }

    public void SetCurDay()
    {
        CurDayRoot.SetActive(true);
        NormalRoot.SetActive(false);
        FinishRoot.SetActive(false);
    }

    public void SetCurDayFinish()
    {
        CurDayRoot.SetActive(true);
        NormalRoot.SetActive(false);
        FinishRoot.SetActive(true);
    }

    public void Reset(int val)
    {
        // A cell with a label shows its value as "+n". A cell without one shows the root item for
        // -1 and the target item for any other value.
        if (ValLabel != null)
        {
            ValLabel.text = string.Format("+{0}", val);
        }
        else
        {
            if (val == -1)
            {
                TargetItemObj.SetActive(false);
                RootItemObj.SetActive(true);
            }
            else
            {
                TargetItemObj.SetActive(true);
                RootItemObj.SetActive(false);
            }
        }
    }
}
