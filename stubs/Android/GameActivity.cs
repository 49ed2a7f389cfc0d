// Stand-in for the Android activity around the game on the phone (ads, daily bonus, notifications,
// analytics, server time, billing): answers Platform's calls by name. Ads are always ready and close
// on the next frame; nothing is ever paid; side effects are recorded and printed as one line each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace com.unity3d.player
{
	public class GameActivity
	{
		public readonly Dictionary<int, string> Notifications = new Dictionary<int, string>();

		void Record(string line)
		{
			Console.WriteLine("[activity] " + line);
		}

		public bool IsUnityAndroidConnectSuccess() { return true; }
		public int getTestVer() { return -1; }

		// Daily bonus: "<last claimed local date> <consecutive days claimed>" in PlayerPrefs.FilePath + ".bonus".
		string BonusFile { get { return PlayerPrefs.FilePath + ".bonus"; } }

		void ReadBonus(out DateTime last, out int days)
		{
			last = DateTime.MinValue;
			days = 0;
			if (!File.Exists(BonusFile)) return;
			string[] parts = File.ReadAllText(BonusFile).Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			last = DateTime.ParseExact(parts[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
			days = int.Parse(parts[1], CultureInfo.InvariantCulture);
		}

		public int getBonusDayCount()
		{
			DateTime last; int days;
			ReadBonus(out last, out days);
			if (last == DateTime.Today) return -1;
			return last == DateTime.Today.AddDays(-1) ? days % 7 : 0;
		}

		public int getBonusAlreadyGet()
		{
			DateTime last; int days;
			ReadBonus(out last, out days);
			// Days of the run claimed before today: today's slot, which the screen marks claimed.
			if (last == DateTime.Today) return days - 1;
			return last == DateTime.Today.AddDays(-1) ? days : 0;
		}

		public void setBonusDay()
		{
			DateTime last; int days;
			ReadBonus(out last, out days);
			if (last == DateTime.Today) return;
			days = last == DateTime.Today.AddDays(-1) ? days + 1 : 1;
			File.WriteAllText(BonusFile, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " " + days + "\n");
			Record("daily bonus claimed: day " + days);
		}

		public bool isVideoAdsReady() { return true; }
		public bool hasInterstitialAdsReady() { return true; }

		public void showVideoAds()
		{
			Record("video ad shown");
			UnityPlayer.UnitySendMessage("Platform", "onVideoClosed", "video");
		}

		public void showInterstitial()
		{
			Record("interstitial ad shown");
			UnityPlayer.UnitySendMessage("Platform", "onInterstitialAdClosed", "");
		}

		public void internalShowUnityAds() { Record("unity ad shown"); }

		public void creatBilling() { Record("billing created"); }

		public void purchase(int id)
		{
			Record("purchase requested: " + id + " (never paid)");
		}

		public long getServerTimeLong() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		public long featchServerTime() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

		public void internalSetNotification(int id, long delay, string title, string message)
		{
			Notifications[id] = title + ": " + message;
			Record("notification " + id + " in " + delay + "s: " + title + ": " + message);
		}

		public void internalCancelNotification(int id)
		{
			Notifications.Remove(id);
		}

		public void showBanner(bool show) { Record("banner: " + (show ? "shown" : "hidden")); }
		public void vibrate(int level) { Record("vibrate: " + level); }
		public void rate() { Record("rate"); }
		public void EnableInput(bool enable) { Record("EnableInput: " + enable); }

		public void flurryLogEventMap(string key, string param, string value)
		{
			Record("event: " + key + " " + param + "=" + value);
		}
	}
}
