using System;
using Market;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game's first scene: builds the boot objects and the load screen
/// as the scene file would, then runs frames until the load ad closes and the menu is asked for.
/// </summary>
public static class Program
{
	public static int Main()
	{
		Host.Reset();

		new GameObject("IxviRo").AddComponent<IxviRo>();
		new GameObject("Main").AddComponent<Main>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		GameObject store = new GameObject("MyStore");
		store.SetActive(false);
		Host.Set(store.AddComponent<StorageSJSON>(), "m_filePath", "store.json");
		store.AddComponent<MyStore>();
		store.SetActive(true);
		new GameObject("LoadScreen").AddComponent<LoadScreen>();

		while (Application.loadedLevelName == string.Empty && Time.time < 10f)
			Host.Frame();

		foreach (var call in AndroidPlugin.Calls)
			Console.WriteLine("plugin: {0}({1})", call.Method, string.Join(", ", call.Args));
		Console.WriteLine("level asked for after {0:0.00} s: {1}", Time.time, Application.loadedLevelName);
		return Application.loadedLevelName == "Menu" ? 0 : 1;
	}
}
