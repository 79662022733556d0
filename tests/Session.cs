// Test helper: a fresh game process in its own save folder, driven through the player's own
// command reader; any exception from the game's code fails the test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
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

    /// <summary>The text of the named child of the parent's n-th child.</summary>
    protected static string TextIn(string parent, int n, string child)
    {
        foreach (Transform t in Obj(parent).transform.GetChild(n))
            if (t.gameObject.name == child) return t.gameObject.GetComponent<Text>().text;
        return null;
    }

    /// <summary>A saved playthrough at that year and month (the guide seen; grown up after year 1 month 4),
    /// continued from the start screen into MainScene.</summary>
    protected void MainAt(int year, int month, Action<PlayerModel> setup = null)
    {
        Profile.playerNormal._year = year;
        Profile.playerNormal._month = month;
        Profile.playerNormal._eventArray.Add("2");
        if (year > 1 || month > 4)
        {
            Profile.playerNormal._eventArray.Add("4");
            Profile.playerNormal._personId = 2;
        }
        if (setup != null) setup(Profile);
        Profile.saveProfile();
        Do("load startScene", "click startManager.ContinueGameButton", "wait 0.1");
    }

    protected static EventLayer Playing { get { return Find<EventLayer>(); } }

    /// <summary>Points the game at a copy of its resources with one file written anew.</summary>
    protected void Data(string file, string text)
    {
        string copy = Path.Combine(Folder, "resources");
        if (!Directory.Exists(copy))
            foreach (string f in Directory.GetFiles(Runtime.ResourcesPath, "*", SearchOption.AllDirectories))
            {
                string to = Path.Combine(copy, Path.GetRelativePath(Runtime.ResourcesPath, f));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
        Runtime.ResourcesPath = copy;
        File.WriteAllText(Path.Combine(copy, file), text);
    }

    /// <summary>Plays an event script from the album's event prefab (a scene with no events of its own).</summary>
    protected EventLayer StartEvent(int id)
    {
        if (Find<photoManager>() == null) Do("load photoScene");
        GameObject ev = Object.Instantiate(Find<photoManager>().preEvent);
        EventLayer layer = ev.GetComponent<EventLayer>();
        layer._eventID = id;
        return layer;
    }

    /// <summary>Runs frames, pressing what the event's lines wait for, until its fin.</summary>
    protected void PlayToFin(EventLayer layer, bool winFights = true, Action each = null)
    {
        int quiet = 0;
        for (int frame = 0; layer && frame < 30000; frame++)
        {
            Runtime.Frame();
            if (each != null) each();
            if (--quiet > 0) continue;
            attackMonsterManager fight = Find<attackMonsterManager>();
            Animator sword = fight ? fight.sword.GetComponent<Animator>() : null;
            if (fight && !fight.endPanel.activeSelf)
            {
                if (sword.state == "swing" && sword.speed > 0 && fight.sword.GetComponent<swordCollider>().getMoveType() == (winFights ? "crit" : "miss"))
                    Do("tap 0 0");
                continue;
            }
            foreach (string c in new[] { "attackMonsterManager.functionEnd", "EventLayer.onClickTextField", "EventLayer.chooseMenuFunction 1",
                "EventLayer.removeItemPanel", "EventLayer.removepositionPanel" })
            {
                if (!Pressable(c)) continue;
                Do("click " + c);
                quiet = 40;
                break;
            }
        }
        Assert.False(layer, "the event did not reach its fin");
    }

    /// <summary>Whether the button wired to a handler is shown and enabled.</summary>
    protected static bool Pressable(string handler)
    {
        string[] w = handler.Split(' ');
        return Player.CanClick(w[0], w.Length > 1 ? w[1] : null);
    }

    public virtual void Dispose()
    {
        P.Dispose();
        try { Directory.Delete(Folder, true); } catch (IOException) { }
        Assert.True(Runtime.Errors.Count == 0, "the game threw: " + string.Join("\n", Runtime.Errors));
    }
}
