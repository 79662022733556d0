/*
 * Drives whole play sessions through text commands and checks the log and the active scene. It
 * covers three cases: the README's example session, a button press refused while an event is
 * playing, and a session that keeps running after bad commands and a thrown game exception.
 */
using System.IO;
using System.Linq;
using UnityEngine.StandIn;
using Xunit;

public class PlayerTests : Session
{
    [Fact]
    public void TheReadmesExampleSessionRunsAndShowsTheBoughtItem()
    {
        // The README is looked for one folder above the resources folder, so this path must follow
        // the repository layout.
        string readme = File.ReadAllText(Path.Combine(Player.FindResources(), "..", "README.md"));
        // If the heading is missing, IndexOf returns -1 and Substring throws, so the test fails.
        string example = readme.Substring(readme.IndexOf("### Example session"));
        // This skips the heading line, stops at the first line whose trimmed text is quit, and
        // runs only lines indented by four spaces, so any prose between the commands is never
        // executed.
        foreach (string line in example.Split('\n').Skip(1).TakeWhile(l => l.Trim() != "quit").Where(l => l.StartsWith("    ")))
            Do(line.Trim());
        // The session must end with a purchase alert and with item 51 saved with a count of 1.
        Assert.Contains("popAlert anim=popIn", Log.ToString());
        Assert.Contains("itemDict = 51|1<", Log.ToString());
    }

    [Fact]
    public void APressBeneathAPlayingEventIsRefused()
    {
        MainAt(1, 4);
        P.Execute("click mainManager.functionStore");
        Assert.Contains("error: the button for mainManager.functionStore is not shown, not enabled or under a playing event", Log.ToString());
        Do("wait 1", "click EventLayer.onClickTextField");
        Assert.Equal("MainScene", Runtime.ActiveScene);
    }

    [Fact]
    public void AWrongCommandIsReportedAndAGameExceptionPrintedWhileTheSessionGoesOn()
    {
        P.Execute("jump 3");
        P.Execute("click warning.nothing");
        Assert.Equal(2, Log.ToString().Split("error: ").Length - 1);
        StartEvent(99999);
        Do("wait 0.1");
        Assert.Contains("Exception: NullReferenceException", Log.ToString());
        Assert.Contains("EventLayer.initData", Log.ToString());
        Runtime.Errors.Clear();
        Do("load startScene", "show");
        Assert.Contains("scene startScene", Log.ToString());
    }
}
