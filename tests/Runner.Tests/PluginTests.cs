/*
 * Tests that IxviRo forwards each public call to AndroidPlugin, which records every call by method
 * name and arguments. Each tuple from Call holds an action, the plugin method it should reach and
 * the leading arguments expected. The loop clears the record, runs the action and checks only the
 * last recorded call. Listener records which ad-closed callback IxviRo sends to each registered
 * listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class PluginTests : SceneTest
	{
		class Listener : IBXListener
		{
			public readonly List<string> Heard = new List<string>();
			public void onAdExitClosed() { Heard.Add("exit"); }
			public void onAdLoseClosed() { Heard.Add("lose"); }
			public void onAdWinClosed() { Heard.Add("win"); }
			public void onAdLoadClosed() { Heard.Add("load"); }
		}

		/// <summary>
		/// With no args given, params yields an empty array, so the loop below checks only the
		/// method name.
		/// </summary>
		static (Action, string, object[]) Call(Action call, string method, params object[] args)
		{
			return (call, method, args);
		}

		[Fact]
		public void EachPublicCallReachesThePluginWithItsArguments()
		{
			Boot();
			IxviRo ix = IxviRo.GetInstance();
			// Share also passes a trailing market address, which the prefix check below ignores.
			var calls = new[]
			{
				Call(ix.EnterGame, "EnterInGame"), Call(ix.ExitGame, "ExitInGame"),
				Call(() => ix.IsBannerShowing(), "IsBannerShowing"),
				Call(ix.OnWin, "OnWin", 1, 1), Call(ix.OnLose, "OnDie", 1, 1), Call(ix.OnLoaded, "OnLoaded"),
				Call(() => ix.SetBannerPosition(2), "SetBannerPosition", 2),
				Call(ix.OnEndTurn, "OnCustomEvent"), Call(ix.OnExitGame, "OnapplicationExit"),
				Call(ix.OnMoreGames, "OnMoreGames"), Call(ix.OnPurchaseCompleted, "SetAdsEnabled", false),
				Call(() => ix.SaveEvent("s", "c", "a", "l"), "SaveEvent", "s", "c", "a", "l"),
				Call(() => ix.OnShare("t", "m"), "Share", "t", "m"), // then the market address
				Call(() => ix.Prompt("t", "m", null), "ShowMsgWithCB", "t", "m", "IxviRo", "OnPromptResult"),
				Call(ix.ShowGooglePlus, "ShowGooglePlusOne"), Call(ix.HideGooglePlus, "HideGooglePlusOne"),
				Call(ix.GPGLogin, "InitGooglePlayServices"),
				Call(() => ix.IsGPGAuthenticated(), "IsGooglePlayServicesConnected"),
				Call(() => ix.GPGShowLeaderboard("b"), "ShowLeaderboard", "b"),
				Call(ix.GPGShowLeaderboards, "ShowLeaderboards"),
				Call(() => ix.GPGReportScore(42L, "b"), "SubmitScore", "b", 42L),
				Call(ix.GPShowAchievements, "ShowAchievements"),
				Call(() => ix.GPUnlockAchievement("a"), "UnlockAchievement", "a"),
				Call(() => ix.GPUnlockIncrementalAchievement("a", 3), "UnlockIncrementalAchievement", "a", 3),
				Call(() => ix.GetRewardAmount(), "NotificationReward_GetRewardAmount"),
				Call(() => ix.GetRewardAmountAndShow("t", "m"), "NotificationReward_GetRewardAmountAndShow", "t", "m"),
				Call(() => ix.GetIntProperty("p", 7), "GetIntProperty", "p", 7),
				Call(() => ix.GetStringProperty("p", "d"), "GetStringProperty", "p", "d"),
				Call(() => ix.GetLanguageValue("k"), "getBXvalues", "k", "-"),
				Call(() => ix.GetApplicationLanguaje(), "Getapplicationlanguaje"),
				Call(() => ix.SetApplicationLanguage("es"), "Setapplicationlanguage", "es"),
				Call(() => ix.SetGameNotification("t", "d", 5, 1, 2, "i"), "AddGameNotification", "t", "d", 5, 1, 2, "i"),
				Call(() => ix.SetGameNotification("t", "d", 5, 1), "AddGameNotification", "t", "d", 5, 1, 0, ""),
				Call(() => ix.SetGameNotificationActive(true), "SetGameNotificationActive", true),
				Call(ix.ClearGameNotifications, "ClearGameNotifications"),
			};
			foreach (var (call, method, args) in calls)
			{
				// Clearing before each call keeps earlier calls out of Last().
				AndroidPlugin.Calls.Clear();
				call();
				Assert.Equal(method, AndroidPlugin.Calls.Last().Method);
				// Only the leading arguments are compared, so extra trailing arguments do not fail
				// the test.
				Assert.Equal(args, AndroidPlugin.Calls.Last().Args.Take(args.Length));
			}
			// The "es" set inside the loop reads back. The int property was never set, so its
			// default 7 comes back.
			Assert.Equal("es", ix.GetApplicationLanguaje());
			Assert.Equal(7, ix.GetIntProperty("p", 7));
		}

		[Fact]
		public void AdClosedResultsReachEveryRegisteredListener()
		{
			Boot();
			IxviRo ix = IxviRo.GetInstance();
			Listener a = new Listener(), b = new Listener();
			ix.AddListener(a);
			ix.AddListener(b);
			// OnLoaded, OnWin, OnLose and OnExitGame map to "load", "win", "lose" and "exit", in
			// that order, for both listeners.
			ix.OnLoaded();
			ix.OnWin();
			ix.OnLose();
			ix.OnExitGame();
			Assert.Equal(new[] { "load", "win", "lose", "exit" }, a.Heard);
			Assert.Equal(a.Heard, b.Heard);

			// After removal, a hears nothing more while b gets the fifth result.
			ix.RemoveListener(a);
			ix.OnWin();
			Assert.Equal(4, a.Heard.Count);
			Assert.Equal(5, b.Heard.Count);

			bool answer = false;
			ix.Prompt("t", "m", r => answer = r);
			// The prompt result comes back as the string "true", sent to the IxviRo object under
			// the same name the first test expects. IxviRo turns it into a bool for the callback.
			ix.gameObject.SendMessage("OnPromptResult", "true");
			Assert.True(answer);
		}
	}
}
