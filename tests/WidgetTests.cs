using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class WidgetTests : Session
{
    [Fact]
    public void TheGirlWalksTheMapSteps()
    {
        // Positions are checked at fixed times: x of -300 after 2.5 s, the "ce" trigger 1.5 s
        // later, then x of 0 and idle after another 4 s.
        Do("load adventure", "wait 2.5");
        GameObject girl = Obj("littleGirl(Clone)");
        Assert.Equal(new Vector3(-300, 70, -1), girl.transform.localPosition);
        Do("wait 1.5");
        Assert.Equal("ce", girl.GetComponent<Animator>().lastTrigger);
        Do("wait 4");
        Assert.Equal(new Vector3(0, 70, -1), girl.transform.localPosition);
        Assert.Equal("idle", girl.GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void TopsSpawnLiftOrGetKnockedOutAndSpentOnesLeave()
    {
        // Seed 1 makes spawning repeatable, so the 3.7 s and 6.7 s waits find the expected tops.
        Do("seed 1", "load tops", "wait 3.7");
        GameObject top = Obj("prefbMTO(Clone)");
        Assert.True(top.GetComponent<tuoluoItem>().beganOver);
        Vector3 at = top.transform.position;
        Do("drag " + at.x + " " + at.y + " " + at.x + " " + (at.y + 30));
        Assert.True(top.transform.localPosition.y > 0);
        Assert.Equal("tuo_idle", top.GetComponent<Animator>().state);
        at = top.transform.position;
        float y = top.transform.localPosition.y;
        // While held, the top follows the pointer exactly, so moving 20 up gives y + 20.
        Input.Press(at);
        Runtime.Frame();
        Input.Move(at + new Vector3(0, 20, 0));
        Runtime.Run(0.5f);
        Assert.Equal(y + 20, top.transform.localPosition.y);
        Input.Release(at + new Vector3(0, 20, 0));
        Runtime.Frame();
        at = top.transform.position;
        // A longer drag of 60 knocks the top out and destroys it within a second.
        Do("drag " + at.x + " " + at.y + " " + at.x + " " + (at.y + 60), "wait 1");
        Assert.False(top);
        Do("wait 10");
        int before = Runtime.AllObjects().Count(g => g.name == "prefbMTO(Clone)");
        Assert.True(before >= 2);
        // The first top still present is gone 6 s later, so spent tops leave on their own.
        GameObject old = Obj("prefbMTO(Clone)");
        Do("wait 6");
        Assert.False(old);
        Do("seed 1", "load tops", "wait 6.7");
        GameObject[] two = Runtime.AllObjects().Where(g => g.name == "prefbMTO(Clone)").OrderBy(g => g.transform.position.x).ToArray();
        Vector3 a = two[0].transform.position, b = two[1].transform.position;
        // A single drag from the left top to the right one knocks out both.
        Do("drag " + a.x + " " + a.y + " " + b.x + " " + (b.y + 30), "wait 8");
        Assert.False(two[0]);
        Assert.False(two[1]);
    }

    [Fact]
    public void TapEffectTaskListWorkPlanAndAdGift()
    {
        Do("load tapEffect", "tap 10 20");
        // A tap at (10, 20) lands at local (110, 120), offset by 100 on each axis.
        Assert.Equal(new Vector3(110, 120, -1), Obj("inputEffect(Clone)").transform.localPosition);
        Do("load taskList");
        Assert.Equal(new Vector2(0, 1200), ((RectTransform)Obj("Content").transform).sizeDelta);
        Do("load workPlan", "wait 0.1");
        Assert.Equal(8, Obj("classPlan").GetComponent<workPlanManager>().ItemArray.transform.childCount);
        Assert.Equal(6, Obj("workPlan").GetComponent<workPlanManager>().ItemArray.transform.childCount);
        Do("click workPlanManager.delete", "click workPlanManager.delete");
        Assert.Null(Obj("touchScreen"));
        Do("load adGift", "wait 0.1");
        Assert.True(Obj("guanggao"));
        // When the platform refuses the ad gift, the gift's image and button are turned off.
        // Accepting turns the image back on.
        Do("platform openADGift no", "wait 0.1");
        Assert.False(Obj("guanggao").GetComponent<UnityEngine.UI.Image>().enabled || Obj("guanggao").GetComponent<UnityEngine.UI.Button>().enabled);
        Do("platform openADGift yes", "wait 0.1");
        Assert.True(Obj("guanggao").GetComponent<UnityEngine.UI.Image>().enabled);
    }
}
