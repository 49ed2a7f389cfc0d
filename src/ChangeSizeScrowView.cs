/*
 * Lays out a horizontal row of sprites, scales and tints each one by its distance from the centre,
 * and animates a wrapping scroll that stops with a chosen item at the centre. Reset has to run
 * before StartMove, because it sizes the sprite list, places the items, and stores the per-item
 * colours and the row width that the move depends on. StartMove snapshots the start positions and
 * the total travel. Update then eases along MoveCurve each frame, wraps items around the row and
 * re-runs UpdateSize. When the time is up it calls the finish callback once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeSizeScrowView : MonoBehaviour
{
    /// <summary>
    /// PicList[0] is the template for new clones, so the list needs at least one sprite when Reset
    /// has to grow it.
    /// </summary>
    public List<UISprite> PicList; 
    public int MinMoveTimes;
    public float WidthSize;

    public float CenterScale;
    public float SideScale;
    public Color CenterColor;
    public Color SideColor;
    public float StartChangePos;
    public float EndChangePos;
    public AnimationCurve MoveCurve;

    bool mMoveFlag;

    float mMoveTime;
    float mMoveDis;
    float mMoveTimeCount;

    float mPicWidth;

    List<float> startPosList = new List<float>();

    GameDefine.NoParamFunc OnMoveFinish;

    List<Color> picColor;

    public void Reset(List<string> itemNameList,List<Color> colorList )
    {
        // A positive difference clones the first sprite and a negative one destroys sprites from
        // the end. Either way PicList ends with exactly one sprite per name.
        int subCount = itemNameList.Count - PicList.Count;
        if (subCount > 0)
        {
            for (int i = 0; i < subCount; ++i)
            {
                GameObject go = Object.Instantiate(PicList[0].gameObject) as GameObject;
                go.transform.parent = PicList[0].transform.parent;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.zero;
                PicList.Add(go.GetComponent<UISprite>());
            }
        }
        else if(subCount < 0)
        {
            int index = PicList.Count - 1;
            for (int i = 0; i < -subCount; ++i)
            {
                Object.Destroy(PicList[index].gameObject);
                PicList.RemoveAt(index);
                index--;
            }
        }

        // Integer division is used here. With 5 items, (5-1)/2 = 2, so the items sit at -2W
        // through 2W. With 4 items, (4-1)/2 = 1, so they sit at -W through 2W and the row leans
        // right.
        float widthStart = -WidthSize * Mathf.FloorToInt((itemNameList.Count - 1) / 2);
        for (int i = 0; i < itemNameList.Count; ++i)
        {
            PicList[i].spriteName = itemNameList[i];
            PicList[i].MakePixelPerfect();
            PicList[i].transform.localPosition = new Vector3(widthStart + WidthSize * i, 0, 0);
        }
        // The list is kept by reference and indexed in parallel with PicList, so it needs at least
        // as many entries as there are sprites.
        picColor = colorList;
        UpdateSize();

        // The full row width is the wrap period used by StartMove and Update. UpdateSize does not
        // read it, so setting it last is harmless.
        mPicWidth = PicList.Count * WidthSize;
    }

    public void UpdateSize()
    {
        float xVal = 0;
        for (int i = 0; i < PicList.Count; ++i)
        {
            xVal = Mathf.Abs(PicList[i].transform.localPosition.x);
            // A value exactly equal to StartChangePos starts the blend, at the centre scale.
            if (xVal < StartChangePos)
            {
                PicList[i].transform.localScale = Vector3.one * CenterScale;  
                PicList[i].color = CenterColor * picColor[i];
            }
            else if (xVal >= StartChangePos && xVal < EndChangePos)
            {
                // t runs from 0 at StartChangePos to 1 at EndChangePos. With Start 100, End 300
                // and x 200, t is 0.5, halfway between the centre and side scale and tint.
                float t = (xVal - StartChangePos) / (EndChangePos - StartChangePos);
                PicList[i].transform.localScale = Vector3.one * Mathf.Lerp(CenterScale,SideScale,t);
                PicList[i].color = Color.Lerp(CenterColor * picColor[i], SideColor * picColor[i],t);
            }
            else
            {
                PicList[i].transform.localScale = Vector3.one * SideScale;
                PicList[i].color =  SideColor * picColor[i];
            }
        }
    }



    public void StartMove(float moveTime, int endIndex, GameDefine.NoParamFunc onFinish)
    {
        // Switches the background music for the duration of the spin. Update restores the player's
        // current track when the move finishes.
        SingletonDontDestoryUnity<SoundManager>.Instance.PlayBGMusic(206, 0.5f, 0.5f);

        // The travel is MinMoveTimes full laps plus the shift that brings endIndex to x = 0, with
        // a negative x turned into its positive equivalent. With width 500, 2 laps and a target at
        // -100, the travel is 1000 + 400 = 1400; in Update, -100 - 400 = -500 wraps by +500 to 0.
        mMoveDis = MinMoveTimes * mPicWidth + (PicList[endIndex].transform.localPosition.x < 0 ?
            mPicWidth + PicList[endIndex].transform.localPosition.x : PicList[endIndex].transform.localPosition.x);
        mMoveTimeCount = 0;
        mMoveFlag = true;
        mMoveTime = moveTime;
        OnMoveFinish = onFinish;
        startPosList.Clear();
        for (int i = 0; i < PicList.Count; ++i)
        {
            // Update offsets from this snapshot rather than from the current positions, so the
            // wraps from earlier frames don't pile up.
            startPosList.Add(PicList[i].transform.localPosition.x);        
        }
    }

    void Update()
    {
        if (mMoveFlag)
        {
            if (mMoveTimeCount < mMoveTime)
            {
                mMoveTimeCount += Time.deltaTime;
                
                float moveXdis = Mathf.Lerp(0, mMoveDis, MoveCurve.Evaluate(mMoveTimeCount / mMoveTime));
                // Reduces the eased distance modulo the row width, so 1400 with width 500 becomes
                // 400. One wrap per item is then enough.
                moveXdis -= Mathf.FloorToInt(moveXdis/mPicWidth) *mPicWidth;  
                for (int i = 0; i < PicList.Count; ++i)
                {
                    // An item pushed past -width/2 re-enters at the right end when the row width
                    // is added.
                    PicList[i].transform.localPosition = new Vector3((startPosList[i] - moveXdis) < -mPicWidth / 2
                        ? startPosList[i] - moveXdis + mPicWidth : startPosList[i] - moveXdis, 0, 0);
                }
                UpdateSize();
            }
            else
            {
                mMoveFlag = false;
                // The callback is cleared after its single call. The background music is restored
                // only when a callback was supplied.
                if (OnMoveFinish != null)
                {
                    OnMoveFinish();
                    OnMoveFinish = null;
                    SingletonDontDestoryUnity<SoundManager>.Instance.PlayBGMusic(SingletonDontDestoryUnity<GameManager>.
                        Instance.PlayerData.CurBGMId, 0.5f, 0.5f);
                }
            }
        }
    }

    public int GetCurCenterIndex()
    {
        // Returns the sprite whose x is nearest 0. Because the comparison is strict, ties keep the
        // lower index, and an empty list returns 0.
        float minDis = float.MaxValue;
        int retIndex = 0;
        for (int i = 0; i < PicList.Count; ++i)
        {
            var pos = PicList[i].transform.localPosition;
            if (Mathf.Abs(pos.x) < minDis)
            {
                retIndex = i;
                minDis = Mathf.Abs(PicList[i].transform.localPosition.x);
            }
        }
        return retIndex;
    }
}
