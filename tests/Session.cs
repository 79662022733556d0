// Test helper: a fresh game process in its own save folder, driven through the player's own
// command reader; any exception from the game's code fails the test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Session : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Player P;

    protected Session() { P = new Player(Player.FindResources(), Folder, Log); }

    /// <summary>Quits and starts the game again on the same save folder.</summary>
    protected void Restart()
    {
        P.Dispose();
        P = new Player(Player.FindResources(), Folder, Log);
    }

    protected static PlayerModel Profile { get { return GameManager.Instance._player; } }

    /// <summary>Runs player commands, one a line; a refused command fails the test.</summary>
    protected void Do(params string[] commands)
    {
        foreach (string c in commands)
        {
            int before = Log.ToString().Length;
            P.Execute(c);
            string said = Log.ToString().Substring(before);
            Assert.False(said.Contains("error: "), c + " -> " + said);
        }
    }

    protected static T Find<T>() where T : Component
    {
        return Runtime.AllObjects().Where(g => g.activeInHierarchy).SelectMany(Runtime.ComponentsOf).OfType<T>().FirstOrDefault();
    }

    protected static GameObject Obj(string name) { return GameObject.Find(name); }

    protected static string TextOf(string name) { return Obj(name).GetComponent<Text>().text; }

    public virtual void Dispose()
    {
        P.Dispose();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
        Assert.True(Runtime.Errors.Count == 0, "the game threw: " + string.Join("\n", Runtime.Errors));
    }
}
