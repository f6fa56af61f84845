using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the start does: its scenes, its commands, the engine's frames.</summary>
static class Play
{
    /// <summary>Opens the scene on a fresh start with these saved settings, dealing from a fixed seed.</summary>
    public static void Open(string scene, params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        UnityEngine.Random.InitState(13);
        Program.Open(scene);
        Engine.Log.Clear();
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    public static GameObject Find(string name) => GameObject.Find(name);

    public static string Text(string name) => Find(name).GetComponent<Text>().text;

    public static bool Logged(string line) => Engine.Log.Contains(line);

    public static System.Collections.Generic.Dictionary<string, bool> Taken(string slot) => Find(slot).GetComponent<PiecesCoordonates>().coordonatesChecker;

    /// <summary>Sends the current piece to the slot and lets it get there (or back).</summary>
    public static void Place(string slot) => Do("ManagerGame.PlaceClicked " + slot, "wait 1");

    public static void PlaceInFirstFreeSlot() => Place(Scenes.Slots.First(slot => !Taken(slot)[Find("currentPiece").tag]));

    /// <summary>Each part's shared count is the number of slots where that part's spot is taken.</summary>
    public static void AssertCountsMatchBoard()
    {
        foreach (var part in Scenes.Parts)
            Assert.Equal(Scenes.Slots.Count(slot => Taken(slot)[part]), PlayerPrefs.GetInt(part));
    }
}
