using System.Linq;
using UnityEngine;
using Xunit;

namespace Runner.Tests
{
	public class BootTests : SceneTest
	{
		static object[] Args(string method)
		{
			return AndroidPlugin.Calls.Single(c => c.Method == method).Args;
		}

		[Fact]
		public void LoadScreenSchedulesTheNotificationAndGoesToTheMenuWhenTheLoadAdCloses()
		{
			Boot();
			Add<LoadScreen>("LoadScreen");
			Host.Frame();
			Assert.Equal(1, PluginCalls("ClearGameNotifications"));
			Assert.Equal(new object[] { true }, Args("SetGameNotificationActive"));
			object[] notification = Args("AddGameNotification");
			Assert.NotNull(AndroidPlugin.GetString("dailyNotificationTitle", "en", null));
			Assert.Equal(AndroidPlugin.GetString("dailyNotificationTitle", "en", null), notification[0]);
			Assert.Equal(AndroidPlugin.GetString("dailyNotificationMessage", "en", null), notification[1]);

			Host.Seconds(4.9f);
			Assert.Equal(0, PluginCalls("OnLoaded"));
			Assert.Equal(string.Empty, Application.loadedLevelName);

			Host.Seconds(0.2f);
			Assert.Equal(1, PluginCalls("OnLoaded"));
			Assert.Equal(new object[] { 0 }, Args("SetBannerPosition"));
			Assert.Equal(new[] { "Menu" }, Host.Levels);
			Assert.Null(Object.FindObjectOfType<LoadScreen>());
			Assert.NotNull(IxviRo.GetInstance());
		}
	}
}
