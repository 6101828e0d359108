using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Jalviro;
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using Xunit;

// The game's singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, fresh singletons and an empty save folder, and reads
/// what the game printed from Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter m_Output = new StringWriter();
    readonly TextWriter m_Console = Console.Out;

    protected GameTest()
    {
        Host.Clear();
        foreach (var type in typeof(GameCtrl).Assembly.GetTypes().Where(t => t.BaseType is { IsGenericType: true } b && b.GetGenericTypeDefinition() == typeof(Singleton<>)))
            Static(type.BaseType, "instance").SetValue(null, null);
        Static(typeof(UIManager), "instance").SetValue(null, null);
        Static(typeof(proCommon.AllDataManager), "instance").SetValue(null, null);
        ((System.Collections.IDictionary)Static(typeof(UIManager), "m_dicPanelList").GetValue(null)).Clear();
        SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        LyAds.nextAdUnavailable = false;
        LyGames.safeInsets = new SafeInsets();
        Console.SetOut(m_Output);
    }

    public void Dispose()
    {
        Console.SetOut(m_Console);
        Host.Clear();
    }

    protected string SaveFolder { get; }

    protected string Output => m_Output.ToString();

    /// <summary>The scene as the game starts it, after its first frame.</summary>
    protected static void Start()
    {
        Scene.Load();
        Host.Frame();
    }

    protected static HD_JsonData Rewards => HD_DataManager.Instance.data;

    /// <summary>The root of the open panel T.</summary>
    protected static Transform Panel<T>() where T : BasePanel, new() => UIManager.Instance.GetPanel<T>()?.m_myTran;

    protected static void Click(Transform root, string path)
    {
        root.Find(path).GetComponent<Button>().onClick.Invoke();
        Host.Frame();
    }

    protected static string Text(Transform root, string path) => root.Find(path).GetComponent<Text>().text;

    /// <summary>The text of the Tip that is showing, or null.</summary>
    protected static string Tip()
    {
        var pool = Scene.Canvas.Find("UIPool");
        for (int i = 0; i < pool.childCount; i++)
            if (pool.GetChild(i).name == "Tip(Clone)" && pool.GetChild(i).gameObject.activeSelf)
                return pool.GetChild(i).GetComponent<Text>().text;
        return null;
    }

    static FieldInfo Static(Type type, string name) => type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
}
