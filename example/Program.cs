using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: registers the scenes, loads "menu", then reads commands from standard input until it
/// ends, printing the screen after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        Open("menu");
        Console.Write(Print());
        for (string line; (line = Console.ReadLine()) != null; )
        {
            Command(line);
            Console.Write(Print());
        }
    }

    /// <summary>Loads the scene and runs the frames that wake and start it.</summary>
    public static void Open(string scene)
    {
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Run(2 * Engine.Step);
    }

    /// <summary>
    /// "wait SECONDS" runs the game that long; "Component.Method [argument]" calls that public method
    /// on the active object holding that component, as its button would.
    /// </summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "wait")
        {
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            return;
        }
        string[] name = (words[0] + ".").Split('.');
        var target = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == name[0]);
        MethodInfo method = target?.GetType().GetMethod(name[1], BindingFlags.Public | BindingFlags.Instance);
        if (method == null)
            Debug.Log("no such command: " + line);
        else if (words.Length < 2)
            Engine.Invoke(target, method);
        else
            Engine.Invoke(target, method, int.TryParse(words[1], out int number) ? number : words[1]);
    }

    /// <summary>The scene, its active objects with what they show, the fade, and what was logged since the last print.</summary>
    public static string Print()
    {
        var screen = new StringBuilder("== " + Engine.Scene + " ==   fade " + Engine.Fade.ToString("0.00") + "\n");
        foreach (var root in Engine.Objects.Where(o => o.transform.parent == null)) Tree(root, 0, screen);
        foreach (var line in Engine.Log) screen.Append("> ").Append(line).Append('\n');
        Engine.Log.Clear();
        return screen.ToString();
    }

    static void Tree(GameObject go, int depth, StringBuilder screen)
    {
        if (!go.activeSelf) return;
        screen.Append(' ', 2 * depth).Append(go.name);
        foreach (var part in go.GetComponents<Component>())
        {
            if (part is Text text) screen.Append(" \"").Append(text.text).Append('"');
            if (part is Image image && image.sprite != null) screen.Append(" [").Append(image.sprite.name).Append(']');
            if (part is Image bar && bar.fillAmount < 1) screen.Append(" fill ").Append(bar.fillAmount.ToString("0.00"));
            if (part is CanvasGroup group) screen.Append(" alpha ").Append(group.alpha.ToString("0.0"));
        }
        screen.Append('\n');
        for (int i = 0; i < go.transform.childCount; i++) Tree(go.transform.GetChild(i).gameObject, depth + 1, screen);
    }
}
