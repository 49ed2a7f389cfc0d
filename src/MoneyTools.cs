/*
 * Helpers for gold: a speed-up cost and a refresh of the gold display.
 */
using UnityEngine;

public class MoneyTools{
	public static int GetProduceSpeedUpMoney(int t)
	{
		// Integer division with a floor of 1, so t=95 gives 3 and t=20 gives 1.
		return Mathf.Max (1, t / 30);
	}

	//每次金币变动，对应的UI都要更新显示
	public static void UpdateGold()
	{
		// Only the root logics that are currently active get refreshed.
		if (SingletonUnity<MainRootLogic>.IsActive) {
			SingletonUnity<MainRootLogic>.Instance.UpdateGold();
		}
		if (SingletonUnity<LotteryRootLogic>.IsActive) {
			SingletonUnity<LotteryRootLogic>.Instance.UpdateGold();
		}
		if (SingletonUnity<DailyRootLogic>.IsActive) {
			SingletonUnity<DailyRootLogic>.Instance.UpdateGold();
		}
	}
}
