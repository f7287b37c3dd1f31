using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: the tests take it one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets the example's scene afresh, a fixed random sequence, no saved data, and what is printed.</summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter printed = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(printed);
        UnityEngine.Random.InitState(1);
        PlayerPrefs.DeleteAll();
        GlobalOperate.ClearUserData();
        GlobalOperate.isLogin = false;
        Scene.Build();
    }

    /// <summary>The scene ends, as an unloaded one does: its behaviours are disabled.</summary>
    public void Dispose()
    {
        Scene.root.SetActive(false);
        Console.SetOut(console);
    }

    protected static GameObject Object(string path) => Scene.root.transform.Find(path).gameObject;
    protected static bool Shown(string path) => Object(path).activeInHierarchy;
    protected static string Label(string path) => Object(path).GetComponent<UILabel>().text;
    protected static void Click(string name) => Scene.Click(name);
}
