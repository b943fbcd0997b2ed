using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a phone would, through the host's own scenes: a fresh process (the game's
/// statics at their initial values), PlayerPrefs from a file of the test's own, then the first scene.
/// Every test ends by checking that no exception was logged.
/// </summary>
public abstract unsafe class GameTest : IDisposable
{
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

    protected GameTest()
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        UnityPurchasing.ResetStore();
    }

    /// <summary>A fresh install, with these PlayerPrefs already saved.</summary>
    protected void Launch(Action prefs = null, int width = 1080, int height = 1920)
    {
        PlayerPrefs.Open(prefsFile);
        prefs?.Invoke();
        PlayerPrefs.Save();
        Relaunch(width, height);
    }

    /// <summary>The game closed and started again: PlayerPrefs and the store stay.</summary>
    protected void Relaunch(int width = 1080, int height = 1920)
    {
        PlayerPrefs.Save();
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.Name.StartsWith("<") && !t.ContainsGenericParameters))
        {
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
        }
        Player.Launch(prefsFile, width, height);
    }

    protected static void Do(params string[] commands)
    {
        foreach (var c in commands) Assert.Equal("", Player.Run(c));
    }

    protected static GameObject Obj(string name) => Engine.Objects().First(g => g.name == name);
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static bool Shown(string name) => Obj(name).activeInHierarchy;
    protected static T Find<T>() where T : Component => (T)Engine.Find(typeof(T));
    protected static UIManager UI => GameManager.instance.components.uiManager;

    public void Dispose()
    {
        File.Delete(prefsFile);
        Assert.Empty(Engine.Exceptions);
    }
}
