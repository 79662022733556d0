/*
 * Calls the game's rule code directly, without pressing buttons. It covers choosing an outing
 * event by its conditions and priority, finds per outing place, the month rollover, floors on
 * attributes and trust, item counts, choosing an ending, and loading CSV tables. Pick, Row and
 * Case build small outing tables and pass them to checkEventwithDYM, which returns the chosen
 * event id or -1. Profile fields are changed in place, so later steps in a test see what earlier
 * steps set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : Session
{
    /// <summary>
    /// Shorthand for the per-playthrough data that the conditions read.
    /// </summary>
    private static PlayerModel.normalData N { get { return Profile.playerNormal; } }

    /// <summary>
    /// Replaces the shared outing table with exactly the given rows, so no row from the loaded data
    /// can be chosen; with no rows the result is -1.
    /// </summary>
    private static int Pick(int place, params Dictionary<string, string>[] rows)
    {
        GameManager.Instance.allGoOut.Clear();
        GameManager.Instance.allGoOut.AddRange(rows);
        return GameManager.Instance.checkEventwithDYM(place, "goout");
    }

    /// <summary>
    /// Starts with an empty place, then adds each column and value pair in order; columns needs an
    /// even length, or columns[i + 1] goes out of range.
    /// </summary>
    private static Dictionary<string, string> Row(string evt, string priority, params string[] columns)
    {
        Dictionary<string, string> row = new Dictionary<string, string> { ["place"] = "", ["event"] = evt, ["priority"] = priority };
        for (int i = 0; i < columns.Length; i += 2) row[columns[i]] = columns[i + 1];
        return row;
    }

    /// <summary>
    /// Checks one condition both ways at place 1: after holds runs, event 7 is chosen, and after
    /// fails runs, the same row gives -1. The fails action works on the state that holds left
    /// behind, so it only needs to change one value.
    /// </summary>
    private static void Case(Action holds, Action fails, params string[] columns)
    {
        holds();
        Assert.Equal(7, Pick(1, Row("7", "1", columns)));
        fails();
        Assert.Equal(-1, Pick(1, Row("7", "1", columns)));
    }

    [Fact]
    public void EachOutingConditionHoldsOrFails()
    {
        // A place of 3 matches only place 3, while the empty place used by every other row is
        // accepted at place 1.
        Assert.Equal(7, Pick(3, Row("7", "1", "place", "3")));
        Assert.Equal(-1, Pick(4, Row("7", "1", "place", "3")));
        // With the range 2.3|4.5 the condition holds at year 2 month 5 and fails at year 4 month
        // 5.
        Case(() => { Profile.playerNormal._year = 2; Profile.playerNormal._month = 5; }, () => Profile.playerNormal._year = 4, "date", "2.3|4.5");
        // preEvent needs every listed event in the seen list: 10 and 11 both pass, and removing 11
        // fails.
        Case(() => N._eventArray.AddRange(new[] { "10", "11" }), () => N._eventArray.Remove("11"), "preEvent", "10|11");
        // With only set, the row fails once its own event 7 is in the seen list.
        Case(() => N._eventArray.Remove("7"), () => N._eventArray.Add("7"), "only", "1");
        // A parentsSex of male matches _parentId 1 and not _parentId 2.
        Case(() => Profile.playerForever._parentId = 1, () => Profile.playerForever._parentId = 2, "parentsSex", "male");
        // coins works as a minimum: 500 gold passes and 499 fails.
        Case(() => Profile.playerForever._gold = 500, () => Profile.playerForever._gold = 499, "coins", "500");
        // The item id only has to be a key in the dictionary; a count of 0 still passes.
        Case(() => Profile.playerForever._itemDict[63] = 0, () => Profile.playerForever._itemDict.Remove(63), "item", "63");
        // schedule and scheduleNum pair up by position, so course 3 needs 2 passes and course 5
        // needs 1; removing course 5 fails.
        Case(() => { N._passClassDict[3] = 2; N._passClassDict[5] = 1; }, () => N._passClassDict.Remove(5), "schedule", "3|5", "scheduleNum", "2|1");
        // charm works as a minimum of 20.
        Case(() => Profile.playerNormal._charm = 20, () => Profile.playerNormal._charm = 19, "charm", "20");
        // position passes for any listed value: 2 passes and 3 fails.
        Case(() => Profile.playerNormal._position = "2", () => Profile.playerNormal._position = "3", "position", "1|2");
        // npc6 10|30 is a range that includes 30, so 31 fails.
        Case(() => Profile.playerNormal._npc6 = 30, () => Profile.playerNormal._npc6 = 31, "npc6", "10|30");
    }

    [Fact]
    public void TheHighestPriorityAmongQualifyingRowsIsKept()
    {
        // Row 11 has the top priority 9 but fails its charm 999, so the best qualifying priority
        // is 5, shared by events 9 and 10. The draw repeats because either of the two may come
        // back.
        for (int i = 0; i < 20; i++)
            Assert.Contains(Pick(1, Row("8", "2"), Row("9", "5"), Row("10", "5"), Row("11", "9", "charm", "999")), new[] { 9, 10 });
        Assert.Equal(-1, Pick(1));
        // Priorities compare as numbers, so -1 outranks -2.
        Assert.Equal(9, Pick(1, Row("8", "-2"), Row("9", "-1")));
        // Empty priorities tie, and either row may win.
        Assert.Contains(Pick(1, Row("8", ""), Row("9", "")), new[] { 8, 9 });
    }

    [Fact]
    public void OutingFindsComeFromThePlacesListAndAnUnknownPlaceThrows()
    {
        HashSet<int> found = new HashSet<int>();
        // Over 300 draws at place 1, finds 141 to 143 must all appear, and nothing outside 141,
        // 142, 143 and 149 may appear.
        for (int i = 0; i < 300; i++) found.Add(GameManager.Instance.checkRubbishWith(1));
        Assert.Superset(new HashSet<int> { 141, 142, 143 }, found);
        Assert.Subset(new HashSet<int> { 141, 142, 143, 149 }, found);
        // A place missing from the places list throws instead of returning a default.
        Assert.Throws<KeyNotFoundException>(() => GameManager.Instance.checkRubbishWith(99));
    }

    [Fact]
    public void MonthGainsAddUpAndTheNextMonthRollsTheYearGrowsAndSaves()
    {
        GameManager g = GameManager.Instance;
        g.addMonthAtt("charm", 3);
        g.addMonthAtt("charm", 2);
        // Gains for the same attribute add up within the month: 3 + 2 = 5.
        Assert.Equal(5, g.monthGetAtt["charm"]);
        Profile.playerNormal._year = 3;
        Profile.playerNormal._month = 12;
        N._monthKes.Add("talk");
        // Year 3 month 12 rolls over to year 4 month 1. This clears the month's gains and
        // _monthKes, saves year and month to PlayerPrefs, and on reaching year 4 sets _ageLevel 2
        // and outfit 209.
        g.nextMonth();
        Assert.Empty(g.monthGetAtt);
        Assert.Empty(N._monthKes);
        Assert.Equal(4, PlayerPrefs.GetInt("year"));
        Assert.Equal(1, PlayerPrefs.GetInt("month"));
        Assert.Equal(2, N._ageLevel);
        Assert.Equal(209, N._cloutID);
        // A month that does not cross into year 4 keeps a chosen outfit and only moves the month
        // to 2.
        Profile.playerNormal._cloutID = 211;
        g.nextMonth();
        Assert.Equal(2, PlayerPrefs.GetInt("month"));
        Assert.Equal(211, N._cloutID);
    }

    [Fact]
    public void AttributesAndTrustStopAtZeroAndTrustIsSaved()
    {
        Profile.playerNormal._tired = 10;
        // 10 - 15 stops at 0. The coins change lowers playerForever._gold, which also stops at 0,
        // and the hp change only has to run without an error.
        Profile.changeAtt("tired", -15);
        Profile.changeAtt("coins", -20000);
        Profile.changeAtt("hp", 5);
        Assert.Equal(0, N._tired);
        Assert.Equal(0, Profile.playerForever._gold);
        Profile.playerNormal._npc9 = 10;
        // Trust 10 - 15 stops at 0 and is saved to PlayerPrefs under the npc's name, as is npc8's
        // gain of 4.
        Profile.changeNpcHeart("npc9", -15);
        Profile.changeNpcHeart("npc8", 4);
        Assert.Equal(0, PlayerPrefs.GetInt("npc9"));
        Assert.Equal(4, PlayerPrefs.GetInt("npc8"));
    }

    [Fact]
    public void ItemsAreAddedCountedAndRemoved()
    {
        Profile.addItemWithID(51);
        Profile.addItemWithID(51);
        Profile.addItemWithIDNum(52, 3);
        // deleteItemID takes away one unit, so item 52 goes from 3 to 2; deleting the absent item
        // 53 is harmless, and its count reads 0.
        Profile.deleteItemID(52);
        Profile.deleteItemID(53);
        Assert.Equal(2, Profile.getItemNumWithID(51));
        Assert.Equal(2, Profile.getItemNumWithID(52));
        // Item 51 goes from 2 to 1 and then to 0, and a count of 0 removes the key.
        Profile.addItemWithIDNum(51, -1);
        Profile.deleteItemID(51);
        Assert.False(Profile.playerForever._itemDict.ContainsKey(51));
        Assert.Equal(0, Profile.getItemNumWithID(53));
        // clearNewModel leaves item counts untouched.
        Profile.clearNewModel();
        Assert.Equal(2, Profile.getItemNumWithID(52));
    }

    [Fact]
    public void TheEndingIsTheHighestPriorityOneWhoseConditionsAllHold()
    {
        Do("load endScene");
        endManager end = Find<endManager>();
        // With the default state only ending 301 qualifies.
        Assert.Equal(301, end.checkEndEvent());
        Profile.playerNormal._sorcery = 150;
        N._eventArray.Add("902");
        // Sorcery 150 together with event 902 lets ending 303 qualify and outrank 301.
        Assert.Equal(303, end.checkEndEvent());
        Profile.playerNormal._stateliness = 150;
        // Stateliness 150 alone changes nothing.
        Assert.Equal(303, end.checkEndEvent());
        Profile.playerNormal._position = "3";
        // Adding position 3 lets ending 302 qualify, and 302 outranks 303.
        Assert.Equal(302, end.checkEndEvent());
        // The end table is replaced by two rows with empty priorities that both qualify, so they
        // tie and either may be returned.
        Data("data/end.csv", "ID,priority,keyEvent,stateliness,sorcery,position\r301,,,,,\r302,,,150,,3");
        Assert.Contains(end.checkEndEvent(), new[] { 301, 302 });
    }

    [Fact]
    public void ATableEndingInALineBreakLoadsItsRowsOnly()
    {
        // Rows are split on \r, and the trailing \r\n must not create an empty extra row.
        Data("data/monster.csv", "ID,id,name\r1,1,山洞蝙蝠\r\n");
        Assert.Equal(new[] { "1" }, new loadCsv().readCSVForDict("monster").Keys);
        Assert.Single(new loadCsv().readCSVForArray("monster"));
    }

    [Fact]
    public void MissingRewardsAreEmptyAndTheTablesAreSplitByType()
    {
        // An unknown reward id gives an empty dictionary, not an exception.
        Assert.Empty(GameManager.Instance.getValueFromReward(9999));
        Assert.Equal("咒术课·初级", GameManager.Instance.getValueFromReward(1)["name"]);
        // Reward rows are sorted into lists by their type column; passArray ends up holding 3
        // rows.
        Assert.All(GameManager.Instance.newyearList, r => Assert.Equal("newyear", r["type"]));
        Assert.Equal(3, GameManager.Instance.passArray.Count);
    }
}
