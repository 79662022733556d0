/*
 * Plays the monthly schedule through the UI. It covers planning a course for each of four weeks,
 * then running or cancelling the plan, then playing the class, work, rest, outing and adventure
 * weeks through to the summary and the next month. Schedule opens the planner at a given date, and
 * Week presses a week, a subject and optionally a course. RunWeeks advances frames, finishing
 * events and pressing whatever the weeks wait for, and Plan reads back the month's loaded reward
 * ids.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ScheduleTests : Session
{
    private void Week(int week, int subject, int course = 0)
    {
        // The waits let each panel's animation finish before the next press; a course of 0 means
        // the subject alone fills the week.
        Do("click choosePassDayManager.functionWeek " + week, "wait 1", "press PreClass " + subject, "wait 1");
        if (course > 0) Do("press PreClass " + course, "wait 1");
        Do("wait 0.5");
    }

    private void Schedule(int year, int month, System.Action<PlayerModel> setup = null)
    {
        // Marking event 3 as seen keeps the planner's intro event from playing; when it is not
        // marked, as in PlanningFourWeeksBuildsTheMonthAndLoadsIt, event 3 plays first.
        MainAt(year, month, p => { p.playerNormal._eventArray.Add("3"); if (setup != null) setup(p); });
        Do("click mainManager.functionChoosePassDay", "wait 0.1");
    }

    /// <summary>Runs the month's weeks, pressing what each waits for, until the summary.</summary>
    private void RunWeeks(int outingPlace = 1)
    {
        // The loop ends at the summary panel, or after 20000 frames so that a stuck month fails
        // the assertion instead of hanging.
        for (int frame = 0; frame < 20000 && !Obj("overPlane"); frame++)
        {
            Runtime.Frame();
            // A playing event is finished first; otherwise the attribute button, and then the
            // outing place button, is pressed if it is pressable.
            if (Playing) PlayToFin(Playing);
            else if (Pressable("passSceneManager.functionAtt")) Do("click passSceneManager.functionAtt");
            else if (Pressable("passSceneManager.functionGoOut " + outingPlace)) Do("click passSceneManager.functionGoOut " + outingPlace);
        }
        Assert.True(Obj("overPlane"));
    }

    /// <summary>
    /// Gives the rewardId of each passArray row, in week order.
    /// </summary>
    private static List<string> Plan { get { return GameManager.Instance.passArray.Select(d => d["rewardId"]).ToList(); } }

    [Fact]
    public void PlanningFourWeeksBuildsTheMonthAndLoadsIt()
    {
        MainAt(1, 5);
        Do("click mainManager.functionChoosePassDay", "wait 0.1");
        Assert.Equal(3, Playing._eventID);
        PlayToFin(Playing);
        Week(1, 1);
        Week(2, 2, 1);
        Week(3, 3);
        // Execution stays disabled until all four weeks are filled.
        Assert.False(Pressable("choosePassDayManager.functionExecution"));
        Week(4, 4, 1);
        Do("click choosePassDayManager.functionExecution", "wait 0.1");
        Assert.Equal("passScene", Runtime.ActiveScene);
        // Subject 1 gives 43, subject 2 course 1 gives 1, subject 3 gives 44 and subject 4 course
        // 1 gives 25; the same ids are kept in _lastMonthClass for the next month's last-month
        // button.
        Assert.Equal(new List<string> { "43", "1", "44", "25" }, Plan);
        Assert.Equal(new List<int> { 43, 1, 44, 25 }, Profile.playerNormal._lastMonthClass);
    }

    [Fact]
    public void LastMonthBackCancelAndAClosedCoursesHint()
    {
        Schedule(1, 2, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 43, 1, 43, 25 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 43, 2, 43, 26 }); });
        // At year 1, course 1 of subject 2 is closed and shows the closed-course hint alert.
        Week(1, 2, 1);
        Assert.True(Obj("PreAlert"));
        Assert.Equal("长大后开放", TextOf("alertText"));
        // Each of the two back presses goes up one level, from course choice to subject choice and
        // then to week choice.
        Do("click alertManager.functionRemoveAlert", "wait 0.5", "click choosePassDayManager.functionBackChoosSubject", "wait 1.5",
            "click choosePassDayManager.functionBackChoosSubject", "wait 1.5");
        Assert.True(Pressable("choosePassDayManager.functionWeek 1"));
        // Backing out of week 2 and then pressing a subject leaves that week's slot without a
        // sprite, and week 2 can still be pressed.
        Do("click choosePassDayManager.functionWeek 2", "wait 1", "click choosePassDayManager.functionBackChoosSubject", "press PreClass 1", "wait 1.5");
        Assert.Null(Obj("choosePlan2").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(Pressable("choosePassDayManager.functionWeek 2"));
        // The last-month plan fills all four weeks, which enables execution.
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 0.1");
        Assert.Equal(new List<string> { "43", "2", "43", "26" }, Plan);
        Schedule(2, 2);
        // Cancel returns to the main scene.
        Do("click choosePassDayManager.functionCancel", "wait 0.1");
        Assert.Equal("MainScene", Runtime.ActiveScene, ignoreCase: true);
    }

    [Fact]
    public void ClassWorkAndRestWeeksApplyTheirCoursesAndCountThem()
    {
        // The weeks are class 1, work 25, rest 43 and class 1, with tiredness starting at 50.
        Schedule(2, 2, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 1, 25, 43, 1 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 1, 25, 43, 1 }); p.playerNormal._tired = 50; });
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 1.3");
        // The first week shows the course title and plays class event 101.
        Assert.Equal("咒术课 初级", TextOf("titleText"));
        Assert.Equal(101, Playing._eventID);
        PlayToFin(Playing);
        Do("wait 2.1");
        Assert.True(Obj("attButton"));
        // The class adds between 5 and 8 tiredness, shown as the first attribute line.
        Assert.Contains(Obj("attPlane").transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text, new[] { "tired +5", "tired +6", "tired +7", "tired +8" });
        int gold = Profile.playerForever._gold;
        RunWeeks();
        Assert.Equal(2, Profile.playerNormal._passClassDict[1]);
        Assert.Equal(1, Profile.playerNormal._passClassDict[25]);
        // Course 1 counts two passes and course 25 counts one, and over the month gold ends at its
        // start + 200 - 100.
        Assert.Equal(gold + 200 - 100, Profile.playerForever._gold);
        Assert.True(GameManager.Instance.monthGetAtt["sorcery"] >= 6);
    }

    [Fact]
    public void OutingVisitsThreePlacesThenEventElevenAndGoHomeAsks()
    {
        // Two outing weeks (44) are followed by two rest weeks (43).
        Schedule(2, 2, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 44, 44, 43, 43 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 44, 44, 43, 43 }); });
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 0.1");
        // An outing week opens the city layer without the go-out button and plays event 51 first.
        Assert.True(Obj("OutCity"));
        Assert.Null(Obj("gooutButton"));
        Assert.Equal(51, Playing._eventID);
        PlayToFin(Playing);
        Do("click passSceneManager.functionGoOut 1", "wait 0.1");
        // The first visit to place 1 plays 131; the next one draws a find among 141, 142, 143 and
        // 149.
        Assert.Equal(131, Playing._eventID);
        PlayToFin(Playing);
        Do("click passSceneManager.functionGoOut 1", "wait 0.1");
        Assert.Contains(Playing._eventID, new[] { 141, 142, 143, 149 });
        PlayToFin(Playing);
        // After a visit to place 2 plays out, event 11 follows, then passArrayCount moves to 1 and
        // the next outing week opens with 52.
        Do("click passSceneManager.functionGoOut 2", "wait 0.1");
        PlayToFin(Playing);
        Assert.Equal(11, Playing._eventID);
        PlayToFin(Playing);
        Assert.Equal(1, GameManager.Instance.passArrayCount);
        Assert.Equal(52, Playing._eventID);
        PlayToFin(Playing);
        // Cancelling go-home keeps the outing layer and closes the alert; confirming leaves the
        // outing and moves passArrayCount to 2.
        Do("click passSceneManager.FuctionGoHome", "click passSceneManager.functionHomeCanel", "wait 0.5");
        Assert.True(Obj("OutLayer"));
        Assert.Null(Obj("alertPanel"));
        Do("click passSceneManager.FuctionGoHome", "click passSceneManager.functionHomeComfirm", "wait 0.5");
        Assert.Null(Obj("OutLayer"));
        Assert.Equal(2, GameManager.Instance.passArrayCount);
    }

    [Fact]
    public void AdventuresPayThenPlayTheirHolidayEventOrTheNoMoneyEvent()
    {
        // Adventure weeks 45 and 46, with 5 diamonds.
        Schedule(2, 2, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 45, 46, 43, 43 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 45, 46, 43, 43 }); p.playerForever._diamond = 5; });
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 0.1");
        Assert.Equal(121, Playing._eventID);
        // Week 45 takes 500 of the 10000 starting gold before its event 121 has finished.
        Assert.Equal(10000 - 500, Profile.playerForever._gold);
        PlayToFin(Playing);
        // Week 46 plays event 103, leaving diamonds at 5, and still counts one pass for course 46.
        Assert.Equal(103, Playing._eventID);
        Assert.Equal(5, Profile.playerForever._diamond);
        Assert.Equal(1, Profile.playerNormal._passClassDict[46]);
    }

    [Fact]
    public void SummaryGoesToTheNextMonthGrowsAtYearFourAndEndsInYearSeven()
    {
        int[] rest = { 43, 43, 43, 43 };
        // Year 3 month 12 with four rest weeks, so the summary leads into year 4.
        Schedule(3, 12, p => { p.playerNormal._lastMonthClass.AddRange(rest); p.playerNormal._lastMonthClassReward.AddRange(rest); p.playerNormal._tired = 80; });
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution");
        RunWeeks();
        Assert.True(Obj("PrefabAttEND(Clone)"));
        Do("click passSceneManager.functionEndPass", "wait 0.5");
        Assert.Equal("MainScene", Runtime.ActiveScene, ignoreCase: true);
        // The rollover saves year 4 month 1, age level 2 and outfit 209 to PlayerPrefs.
        Assert.Equal(4, PlayerPrefs.GetInt("year"));
        Assert.Equal(1, PlayerPrefs.GetInt("month"));
        Assert.Equal(2, PlayerPrefs.GetInt("ageLevel"));
        Assert.Equal(209, PlayerPrefs.GetInt("cloutID"));
        // From year 6 month 12 the summary goes to the end scene instead of the main scene.
        Schedule(6, 12);
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution");
        RunWeeks();
        Do("click passSceneManager.functionEndPass", "wait 0.5");
        Assert.Equal("endScene", Runtime.ActiveScene);
    }

    [Fact]
    public void TheTenthPassLevelsTheCourseUpAndPlaysItsEndEvent()
    {
        // Course 1 already has 9 passes, so the first class week gives the tenth.
        Schedule(2, 2, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 1, 1, 43, 43 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 1, 1, 43, 43 }); p.playerNormal._passClassDict[1] = 9; });
        // Pressing the attribute button after the first week plays level-up event 104.
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 3.5", "click passSceneManager.functionAtt", "wait 0.1");
        Assert.Equal(104, Playing._eventID);
        // The tenth pass switches both class weeks to reward 2, both in the loaded plan and in
        // _lastMonthClassReward.
        Assert.Equal(new List<string> { "2", "2", "43", "43" }, Plan);
        Assert.Equal(new List<int> { 2, 2, 43, 43 }, Profile.playerNormal._lastMonthClassReward);
        PlayToFin(Playing);
        Do("wait 1.3");
        // The second week shows the higher-level title and still plays 101.
        Assert.Equal("咒术课 中级", TextOf("titleText"));
        Assert.Equal(101, Playing._eventID);
    }

    [Fact]
    public void AWeekWithoutTheMoneyPlaysNoMoneyAndChangesNothing()
    {
        // Only 50 gold, with course 1 at 3 passes.
        Schedule(2, 2, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 1, 43, 43, 43 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 1, 43, 43, 43 }); p.playerNormal._passClassDict[1] = 3; p.playerForever._gold = 50; });
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 1.3");
        // Without the money the class week plays 103 instead of 101.
        Assert.Equal(103, Playing._eventID);
        PlayToFin(Playing);
        Do("wait 2.1");
        // The class prefab and attribute button still appear, but with no attribute lines, no gold
        // spent and no pass counted.
        Assert.True(Obj("class_0_2(Clone)") && Obj("attButton"));
        Assert.Equal(0, Obj("attPlane").transform.childCount);
        Assert.Equal(50, Profile.playerForever._gold);
        Assert.Equal(3, Profile.playerNormal._passClassDict[1]);
    }

    [Fact]
    public void AWorkCourseOfAVisitShowsItsHintUntilTheVisitIsRecorded()
    {
        Schedule(1, 5, p => { p.playerNormal._lastMonthClass.AddRange(new[] { 44, 43, 43, 43 }); p.playerNormal._lastMonthClassReward.AddRange(new[] { 44, 43, 43, 43 }); });
        // At year 1 month 5, subject 4 course 2 shows its visit hint and leaves week 1's slot
        // without a sprite.
        Week(1, 4, 2);
        Assert.Equal("第一年内去黎宫解锁~", TextOf("alertText"));
        Assert.Null(Obj("choosePlan1").GetComponent<UnityEngine.UI.Image>().sprite);
        Do("click choosePassDayManager.functionLastMonth", "click choosePassDayManager.functionExecution", "wait 0.1");
        PlayToFin(Playing);
        // Visiting place 2 plays 135, after which the course is expected to open.
        Do("click passSceneManager.functionGoOut 2", "wait 0.1");
        Assert.Equal(135, Playing._eventID);
        PlayToFin(Playing);
        // From month 7, the same choice fills the week 1 slot with the st_28 sprite.
        Schedule(1, 7);
        Week(1, 4, 2);
        Assert.Equal("choosePassDay/st_28", Obj("choosePlan1").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }
}
