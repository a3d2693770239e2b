using System;
using Market;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Runner.Tests
{
	/// <summary>
	/// Builds objects as the game's scenes do, through the engine's host surface: each test starts
	/// from an empty world with its own data folder.
	/// </summary>
	public abstract class SceneTest : IDisposable
	{
		protected SceneTest()
		{
			Host.Reset();
			Billing.Paid = false;
			UserData.SetTutorialState(false);
			UserData.SetPauseState(false);
			UserData.ParachuteSelected = ParachuteSelected.SkinDefault;
			UserData.CharacterSelected = CharacterSelected.SkinDefault;
		}

		public void Dispose()
		{
			Host.Reset();
		}

		/// <summary>Adds a component to a new object, with its serialized fields set before Awake,
		/// as a scene file does. Fields are given as name, value pairs.</summary>
		public static T Add<T>(string name, params object[] fields) where T : Component
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			T component = go.AddComponent<T>();
			for (int i = 0; i < fields.Length; i += 2)
				Host.Set(component, (string)fields[i], fields[i + 1]);
			go.SetActive(true);
			return component;
		}

		public static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		public static readonly string[] SoundNames =
		{
			"menumusic", "ingamemusic", "pausemusic", "gameovermusic",
			"botonsound", "coinsound", "destroyboxbarrelsound", "doorclosesound", "predoorclosesound",
			"finishregresivecount", "regresivecount", "gongsound", "jumpsound", "slidesound",
			"magnetactivesound", "slowmummyactivesound", "pwpsound", "purchasesound",
			"trapplatformsound", "wildboarsound"
		};

		/// <summary>The objects of the first scene that live through every level: the plugin
		/// bridge, Main, the sound manager (music on channel 01, effects spread over 02-04) and the
		/// store with its storage file.</summary>
		public static MyStore Boot()
		{
			new GameObject("IxviRo").AddComponent<IxviRo>();
			new GameObject("Main").AddComponent<Main>();
			Sound[] sounds = new Sound[SoundNames.Length];
			for (int i = 0; i < sounds.Length; i++)
				sounds[i] = new Sound(new AudioClip(SoundNames[i]), SoundNames[i], i < 4 ? Channel.Channel01 : (Channel)(1 + i % 3));
			SoundSource[] sources = new SoundSource[4];
			for (int i = 0; i < sources.Length; i++)
				sources[i] = new SoundSource(true, false, false, false, false, false, i == 0, 128, 1f, 1f, (Channel)i);
			Add<SoundManager>("SoundManager", "_Sounds", sounds, "_SoundSources", sources);
			GameObject store = new GameObject("MyStore");
			store.SetActive(false);
			Host.Set(store.AddComponent<StorageSJSON>(), "m_filePath", "store.json");
			MyStore myStore = store.AddComponent<MyStore>();
			store.SetActive(true);
			Host.Frame();
			return myStore;
		}

		/// <summary>Sends a button the press and release a tap gives.</summary>
		public static void Click(GameObject button)
		{
			button.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			button.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
		}

		public static int PluginCalls(string method)
		{
			return AndroidPlugin.Calls.FindAll(c => c.Method == method).Count;
		}
	}
}
