/*
 * Holds the fixed table of UI screens, each a public static UIPathData built from a name string, a
 * UIPathData.UIType layer value and five booleans. All entries are created together when the class
 * is first touched, so every descriptor exists before any code reads one, and all callers share
 * the same instances. The layers used are TYPE_BASE, TYPE_BASE_POP, TYPE_MENU, TYPE_MENU_POP and
 * TYPE_MENU_TOP. The first boolean is set for every TYPE_MENU_POP and TYPE_MENU entry and for Rate
 * and TutorialUI. The second is set only for Rate and TutorialTipRoot, and the last three are
 * false everywhere.
 */
using UnityEngine;
/// <summary>
/// Holds no instance state, and its fields are not readonly, so assigning one replaces that
/// screen's descriptor for every later reader.
/// </summary>
public class UIInfo
{
    /// <summary>
    /// The first argument is the screen's name string, and in several entries it differs from the
    /// field name. FlyCoinRoot uses "FlyCoinLogic", GetRewardRoot uses "Get", and TutorialRoot
    /// ("TutorialUI") and TutorialUIRoot ("TutorialUIRoot") are separate screens, so read the
    /// string here rather than inferring it from the field.
    /// </summary>
    public static UIPathData MainRoot = new UIPathData("MainRoot",
        UIPathData.UIType.TYPE_BASE, false, false, false, false, false);

        /// 日常界面
    public static UIPathData DailyRoot = new UIPathData("Daily",
        UIPathData.UIType.TYPE_MENU_POP, true, false, false, false, false);

        /// 设置界面
    public static UIPathData SettingRoot = new UIPathData("Setting",
        UIPathData.UIType.TYPE_MENU_POP, true, false, false, false, false);

        /// 退出界面
    public static UIPathData ExitRoot = new UIPathData("Exit",
        UIPathData.UIType.TYPE_MENU_POP, true, false, false, false, false);

        /// 致谢界面
    public static UIPathData CreditsRoot = new UIPathData("Credits",
        UIPathData.UIType.TYPE_MENU_POP, true, false, false, false, false);

        /// 商城界面
    public static UIPathData ShopRoot = new UIPathData("Shop",
        UIPathData.UIType.TYPE_MENU_POP, true, false, false, false, false);

        /// 游戏界面
    public static UIPathData GameRoot = new UIPathData("Game",
        UIPathData.UIType.TYPE_BASE, false, false, false, false, false);

        /// 飘金币界面
    public static UIPathData FlyCoinRoot = new UIPathData("FlyCoinLogic",
        UIPathData.UIType.TYPE_BASE_POP, false, false, false, false, false);

        /// 暂停界面
    public static UIPathData PauseRoot = new UIPathData("Pause",
        UIPathData.UIType.TYPE_MENU, true, false, false, false, false);

        /// 结束界面
    public static UIPathData FinishRoot = new UIPathData("Finish",
        UIPathData.UIType.TYPE_BASE, false, false, false, false, false);

        /// 获取奖励界面
    public static UIPathData GetRewardRoot = new UIPathData("Get",
        UIPathData.UIType.TYPE_MENU_TOP, false, false, false, false, false);

        /// 抽奖界面
    public static UIPathData LotteryRoot = new UIPathData("Lottery",
        UIPathData.UIType.TYPE_BASE, false, false, false, false, false);

        /// 继续游戏界面
    public static UIPathData ContinueRoot = new UIPathData("Continue",
        UIPathData.UIType.TYPE_BASE_POP, false, false, false, false, false);


        /// 好评界面
    public static UIPathData RateRoot = new UIPathData("Rate", 
        UIPathData.UIType.TYPE_BASE_POP, true, true, false, false, false);

        /// 排行榜界面
    public static UIPathData RankRoot = new UIPathData("Rank", 
        UIPathData.UIType.TYPE_BASE, false, false, false, false, false);

        /// 游戏新教学引导界面 教学界面
    public static UIPathData TutorialRoot = new UIPathData("TutorialUI",
        UIPathData.UIType.TYPE_BASE_POP, true, false, false, false, false);

        /// 寻宝界面
    public static UIPathData QuestRoot = new UIPathData("Quest", 
        UIPathData.UIType.TYPE_BASE, false, false, false, false, false);

        /// Tip Quest，Exit，Continue通用
    public static UIPathData TipRoot = new UIPathData("TipRoot",
        UIPathData.UIType.TYPE_MENU_TOP, false, false, false, false, false);

        /// 切换界面(日常，设置，排行榜，分享，Quest，抽奖, Shop)
    public static UIPathData SwitchPageRoot = new UIPathData("SwitchPageRoot",
        UIPathData.UIType.TYPE_MENU_TOP, false, false, false, false, false);


        /// 新手引导界面
    public static UIPathData TutorialUIRoot = new UIPathData("TutorialUIRoot",
        UIPathData.UIType.TYPE_MENU_TOP, false, false, false, false, false);

        /// 专门提示新手什么时候能点击
    public static UIPathData TutorialTipRoot = new UIPathData("TutorialTipRoot",
        UIPathData.UIType.TYPE_MENU_TOP, false, true, false, false, false);
}
