// The Unity player's part for the game's scripts: builds, in code, the scene that they look up,
// then takes commands on standard input: click NAME, wait SECONDS, look, quit.
// With --server it starts the server stand-in (stubs/GameServer) at the settings' address first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ET;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    public static GameObject root;

    public static void Main(string[] args)
    {
        using GameServer server = args.Contains("--server") ? new GameServer(Path.Combine(Application.streamingAssetsPath, "AndroidUnity.json")).Start() : null;
        Build();
        Console.WriteLine("commands: click NAME, wait SECONDS, look, quit");
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            string[] words = line.Trim().Split(' ', 2);
            try
            {
                switch (words[0])
                {
                    case "click": Click(words[1]); break;
                    case "wait": Host.Tick(double.Parse(words[1], CultureInfo.InvariantCulture)); break;
                    case "look": Look(); break;
                    case "": break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    /// <summary>Builds the scene afresh, the panels that start hidden inactive, and starts it.</summary>
    public static GameObject Build()
    {
        Host.Reset();
        root = new GameObject("UI Root");
        root.SetActive(false);
        Add("Global", typeof(GlobalOperate), typeof(Network));
        Add("Global/AudioSourceMusic", typeof(AudioSource));
        Add("Global/AudioSourceSound", typeof(AudioSource));
        Add("LoginPanel", typeof(UILoginPanel));
        Add("LoginPanel/LoginBtn", typeof(UIButton));
        Add("LoginPanel/Mask").SetActive(false);

        Add("MainPanel", typeof(MainInfoPanel)).SetActive(false);
        foreach (string label in new[] { "TiLi", "HongBao", "Lv" }) Add("MainPanel/" + label, typeof(UILabel));
        Add("MainPanel/InfoBtn", typeof(UIButton));
        const string game = "MainPanel/MainGame/";
        Add("MainPanel/MainGame", typeof(MainGameUI));
        foreach (string button in new[] { "StartBtn", "PlayHelpBtn", "PlayerHelpPanel/Panel/CloseBtn", "PlayerHelpPanel/Panel/ConfirmBtn",
            "LevelResultPanel/Panel/CloseBtn", "LevelResultPanel/Panel/CurrentLevelBtn", "LevelResultPanel/Panel/NextLevelBtn" })
        {
            Add(game + button, typeof(UIButton));
        }
        Add(game + "PlayerHelpPanel").SetActive(false);
        Add(game + "LevelResultPanel/Panel/Sprite1");
        Add(game + "LevelResultPanel/Panel/Sprite2");
        Add(game + "LevelResultPanel").SetActive(false);
        Add(game + "Label", typeof(UILabel));
        Add(game + "Sprite/Label", typeof(UILabel));
        for (int i = 1; i <= 6; i++)
        {
            Add(game + "Panel/A" + i).transform.localPosition = new Vector3(150 * ((i - 1) % 3) - 150, (i - 1) / 3 * -200, 0);
            Add(game + "Panel/Item" + i, typeof(GameDataValue));
            Add(game + "Panel/Item" + i + "/Sprite").SetActive(false);
        }

        const string info = "InfoPanel/Panel/";
        Add("InfoPanel", typeof(InfoPanelScript)).SetActive(false);
        Add(info + "CloseBtn", typeof(UIButton));
        Add(info + "IconFrame/Icon", typeof(UITexture));
        Add(info + "NickName", typeof(UILabel));
        Add(info + "PlayerID", typeof(UILabel));
        Add(info + "MusicToggle", typeof(UIToggle));
        Add(info + "SoundToggle", typeof(UIToggle));
        foreach (string button in new[] { "YongHuXieYi", "YinSiZhengChe", "ZhuXiaoBtn", "ZhuXiaoPanel/Panel/ConfirmBtn", "ZhuXiaoPanel/Panel/CancelBtn" })
        {
            Add(info + button, typeof(UIButton));
        }
        Add(info + "ZhuXiaoPanel").SetActive(false);
        foreach (string page in new[] { "XieYiPanel", "YinSiPanel" })
        {
            Add(info + page + "/Canvas/Image", typeof(RectTransform));
            Add(info + page + "/Canvas/Image/AgreeBtn", typeof(Button));
            Add(info + page).SetActive(false);
        }

        Add("TanCuanPanel", typeof(TanCuanPanel));
        Add("TanCuanPanel/LingQu4/LingQuBtn", typeof(UIButton));
        Add("TanCuanPanel/LingQu4").SetActive(false);
        root.SetActive(true);
        return root;
    }

    /// <summary>The object at the path below the root, made with its parents where missing, and the components added.</summary>
    static GameObject Add(string path, params Type[] components)
    {
        Transform at = root.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = at.Find(name);
            if (child == null)
            {
                child = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray()).transform;
                child.SetParent(at);
            }
            at = child;
        }
        foreach (Type type in components.Where(t => t != typeof(RectTransform))) at.gameObject.AddComponent(type);
        return at.gameObject;
    }

    /// <summary>The active objects, depth first, with their paths from the root and their depths.</summary>
    static IEnumerable<(string path, int depth, GameObject go)> Active(Transform at, string path, int depth)
    {
        if (!at.gameObject.activeSelf) yield break;
        yield return (path, depth, at.gameObject);
        foreach (Transform child in at)
        {
            foreach (var found in Active(child, path + "/" + child.gameObject.name, depth + 1)) yield return found;
        }
    }

    /// <summary>
    /// An active object by its name or the tail of its path ("Panel/CloseBtn"); of several, the
    /// last, which is drawn on top and so takes the touch.
    /// </summary>
    public static GameObject Find(string name) =>
        Active(root.transform, root.name, 0).LastOrDefault(a => a.path == name || a.path.EndsWith("/" + name)).go;

    public static void Click(string name) => Host.Click(Find(name) ?? throw new ArgumentException("no active object " + name));

    /// <summary>Prints the active objects, each label with its text and each picture shown.</summary>
    public static void Look()
    {
        foreach (var (_, depth, go) in Active(root.transform, root.name, 0).ToList())
        {
            string label = go.GetComponent<UILabel>() is UILabel l ? ": " + l.text : "";
            string picture = go.GetComponent<UITexture>()?.mainTexture != null ? " (picture)" : "";
            Console.WriteLine(new string(' ', 2 * depth) + go.name + label + picture);
        }
    }
}
