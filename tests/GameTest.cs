using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test begins as a fresh run of the app with nothing saved: a restart drops what the game and the
// plugins hold in memory, keeps the saved preferences, and logs to m_Log.
public abstract class GameTest
{
	private static readonly int s_iMemorySize = SystemInfo.systemMemorySize;
	private static Scene s_Scene;
	protected StringWriter m_Log;

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Restart();
	}

	protected void Restart()
	{
		if (s_Scene != null)
			UnityEngine.Object.Destroy(s_Scene.Root);
		foreach (Type type in typeof(GameData).Assembly.GetTypes().Concat(new[] { typeof(GoogleIABManager), typeof(GPGManager), typeof(PlayGameServices) }))
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!type.Name.StartsWith("<") && !field.IsLiteral && !field.IsInitOnly && field.Name != "s_Items")
					field.SetValue(null, null);
		foreach (IAPItem item in PTInAppPurchasing.GetIAPItems())
		{
			(item as IAPDealItem)?.ClearSave();
			(item as IAPCurrencyPackItem)?.ClearSave();
		}
		GoogleIAB.Owned.Clear();
		GoogleIAB.PaysPurchases = false;
		SystemInfo.systemMemorySize = s_iMemorySize;
		m_Log = new StringWriter();
		Console.SetOut(m_Log);
	}

	// The example's scene, changed as the test asks before the engine's first frame starts it.
	protected static Scene Start(Action<Scene> prepare = null)
	{
		s_Scene = new Scene();
		prepare?.Invoke(s_Scene);
		Scene.Frames(1);
		return s_Scene;
	}

	protected static PlayerData Player()
	{
		return GameData.GetInstance().GetPlayerData();
	}
}
