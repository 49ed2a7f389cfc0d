/*
 * Plays a page transition. It hides NormalPage, shows EffectPage and tweens _Phase from 1 to 0
 * over 0.5 s. At 0.5 s it runs step1 and tweens _Phase back to 1. At 1 s it runs step2 and
 * restores the pages.
 */
using UnityEngine;
using DG.Tweening;
public class SwitchPageEffect : SingletonUnity<SwitchPageEffect>
{
    public GameObject NormalPage;
    public GameObject EffectPage;
    public Material EffectMat;
    private GameDefine.NoParamFunc changeStep1;
    private GameDefine.NoParamFunc changeStep2;
    private void Awake()
    {
        base.Awake();
        this.EffectPage.SetActive(false);
        this.NormalPage.SetActive(true);
    }
    public void FlashEffect(GameDefine.NoParamFunc step1, GameDefine.NoParamFunc step2)
    {
        this.changeStep1 = step1;
        this.changeStep2 = step2;
        this.NormalPage.SetActive(false);
        this.EffectPage.SetActive(true);
        this.EffectMat.SetFloat("_Phase", 1f);
        this.EffectMat.DOFloat(0f, "_Phase", 0.5f);
        // Both timers start now, so step2 runs 0.5 s after step1 and after the return tween has
        // had its 0.5 s.
        vp_Timer.In(0.5f, delegate
        {
            if (step1 != null)
            {
                step1();
            }
            this.EffectMat.DOFloat(1f, "_Phase", 0.5f);
        }, null);
        vp_Timer.In(1f, delegate
        {
            if (step2 != null)
            {
                step2();
            }
            this.EffectPage.SetActive(false);
            this.NormalPage.SetActive(true);
        }, null);
    }
}
