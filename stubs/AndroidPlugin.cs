// Stand-in for the Android side of the game's plugin: the engine's Java bridge (AndroidJavaClass,
// AndroidJavaObject), the player activity (com.unity3d.player.UnityPlayer) and the ads, game
// services and notifications plugin (com.bridadex.IxviRo). Only what 002_part/src/IxviRo.cs calls.
// Every static call on com.bridadex.IxviRo is recorded in AndroidPlugin.Calls. Ads close at once,
// answered to the GameObject named "IxviRo" as UnitySendMessage would. The language strings are
// read from the game's Android string resources (001_Runner/Plugins/Android/res).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string _ClassName;

		internal AndroidJavaObject(string className)
		{
			_ClassName = className;
		}

		internal string ClassName
		{
			get { return _ClassName; }
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getApplicationContext")
			{
				return Cast<T>(new AndroidJavaObject("android.content.Context"));
			}
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (ClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
			{
				return Cast<T>(new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity"));
			}
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			if (ClassName == AndroidPlugin.ClassName)
			{
				AndroidPlugin.CallStatic(methodName, args);
			}
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (ClassName == AndroidPlugin.ClassName)
			{
				return Cast<T>(AndroidPlugin.CallStatic(methodName, args));
			}
			return default(T);
		}

		public void Dispose()
		{
		}

		private static T Cast<T>(object value)
		{
			if (value is T)
			{
				return (T)value;
			}
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}

	/// <summary>
	/// The plugin class com.bridadex.IxviRo. Tests read Calls, call Reset between tests, and may set
	/// ResourcesFolder to another "res" folder.
	/// </summary>
	public static class AndroidPlugin
	{
		public const string ClassName = "com.bridadex.IxviRo";

		private const string RESOURCES_PATH = "001_Runner/Plugins/Android/res";

		/// <summary>
		/// Every static call on the plugin, in order, with its arguments.
		/// </summary>
		public static readonly List<(string Method, object[] Args)> Calls = new List<(string Method, object[] Args)>();

		/// <summary>
		/// The "res" folder holding values/strings.xml and values-es/strings.xml. When null, it is
		/// found by walking up from the program's folder.
		/// </summary>
		public static string ResourcesFolder;

		private static string s_language = "en";

		public static string Language
		{
			get { return s_language; }
		}

		/// <summary>
		/// Clears the record of calls and sets the language back to "en".
		/// </summary>
		public static void Reset()
		{
			Calls.Clear();
			s_language = "en";
		}

		internal static object CallStatic(string method, object[] args)
		{
			if (args == null)
			{
				args = new object[0];
			}
			Calls.Add((method, args));

			switch (method)
			{
				case "OnDie":
					SendToGame("onAdLoseClosedResult");
					return null;
				case "OnWin":
					SendToGame("onAdWinClosedResult");
					return null;
				case "OnLoaded":
					SendToGame("onAdLoadClosedResult");
					return null;
				case "OnapplicationExit":
					SendToGame("onAdExitClosedResult");
					return null;
				case "Setapplicationlanguage":
					s_language = (string)args[0];
					return null;
				case "Getapplicationlanguaje":
					return s_language;
				case "getBXvalues":
					return GetString((string)args[0], s_language, (string)args[1]);
				case "GetIntProperty":
				case "GetStringProperty":
					return args[1];
				case "IsGooglePlayServicesConnected":
				case "IsBannerShowing":
					return false;
				case "NotificationReward_GetRewardAmount":
				case "NotificationReward_GetRewardAmountAndShow":
					return 0;
				default:
					return null;
			}
		}

		private static void SendToGame(string message)
		{
			GameObject receiver = GameObject.Find("IxviRo");
			if (receiver != null)
			{
				receiver.SendMessage(message);
			}
		}

		/// <summary>
		/// The text of a key in the language's strings.xml ("values" for "en", "values-xx" for any
		/// other), or defaultValue when the file or the key is not there.
		/// </summary>
		public static string GetString(string key, string language, string defaultValue)
		{
			string folder = ResourcesFolder != null ? ResourcesFolder : FindResourcesFolder();
			if (folder == null)
			{
				return defaultValue;
			}

			string values = language == "en" ? "values" : "values-" + language;
			string file = Path.Combine(folder, values, "strings.xml");
			if (!File.Exists(file))
			{
				return defaultValue;
			}

			XmlDocument document = new XmlDocument();
			document.Load(file);
			foreach (XmlNode node in document.SelectNodes("/resources/string"))
			{
				XmlAttribute name = node.Attributes["name"];
				if (name != null && name.Value == key)
				{
					return node.InnerText;
				}
			}
			return defaultValue;
		}

		private static string FindResourcesFolder()
		{
			DirectoryInfo directory = new DirectoryInfo(AppContext.BaseDirectory);
			while (directory != null)
			{
				string folder = Path.Combine(directory.FullName, RESOURCES_PATH);
				if (Directory.Exists(folder))
				{
					return folder;
				}
				directory = directory.Parent;
			}
			return null;
		}
	}
}
