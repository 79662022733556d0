/*
 * Checks the shipped event data against the game's tables. Every CSV script in the resources csv
 * folder is started and played through to its fin. Every event id from a fixed list, or referenced
 * from the pass reward, holiday, outing, celebration, position, talk, photo story and ending
 * tables, must have its own script file. Every reward id from the scripts, item tables, shop and
 * monster rewards must have a row in allRewards with as many columns as row "1".
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

public class DataTests : Session
{
    private static readonly string Scripts = Path.Combine(Player.FindResources(), "csv");

    [Fact]
    public void EveryShippedScriptPlaysToFin()
    {
        // A script's file name is its event id, so 121.csv starts event 121; a file name that is
        // not a number makes int.Parse throw.
        foreach (string file in Directory.GetFiles(Scripts, "*.csv"))
            PlayToFin(StartEvent(int.Parse(Path.GetFileNameWithoutExtension(file))));
    }

    [Fact]
    public void EveryNamedEventHasItsScriptAndEveryRewardItsRow()
    {
        GameManager g = GameManager.Instance;
        loadCsv load = new loadCsv();
        List<string> named = new List<string> { "0", "2", "3", "4", "5", "6", "8", "9", "10", "11", "21", "22", "49", "50", "51", "52", "111", "112" };
        List<string> events = new List<string>();
        foreach (Dictionary<string, string> row in g.allPassReward.Values) events.AddRange(new[] { row["firstEvent"], row["noMoney"], row["endEvent"] });
        events.AddRange(g.allHoliday.Select(r => r["eventID"]));
        events.AddRange(g.allGoOut.Select(r => r["event"]));
        foreach (Dictionary<string, string> row in g.goOutRubish.Values) events.AddRange(row["event"].Split('|').Append(row["SpEvent"]));
        events.AddRange(g.birthdayList.Concat(g.newyearList).Concat(g.mooncakeList).Select(r => r["event"]));
        events.AddRange(g.positionList.SelectMany(r => new[] { r["eventID"], r["boyEventID"] }));
        events.AddRange(load.readCSVForArray("talk").Select(r => r["eventID"]));
        events.AddRange(load.readCSVForArray("photoStory").Select(r => r["eventID"]));
        events.AddRange(load.readCSVForArray("end").Select(r => r["ID"]));
        // Table values "-1" and "0" are skipped, but event 0 is still checked because it is in the
        // fixed list.
        foreach (string id in named.Concat(events.Where(e => e != "-1" && e != "0")))
            Assert.True(File.Exists(Path.Combine(Scripts, id + ".csv")), "no script for event " + id);

        List<int> rewards = Enumerable.Range(1, 47).Concat(new[] { 201, 205, 209, 213, 217, 218 }).ToList();
        foreach (string file in Directory.GetFiles(Scripts, "*.csv"))
            foreach (string[] line in File.ReadAllText(file).Split('\r').Select(l => l.Split(',')))
                if (line[1] == "reward" || line[1] == "heart" || line[1] == "item") rewards.Add(int.Parse(line[4]));
        foreach (string table in new[] { "itemStore", "itemStroy", "itemCollection", "stone", "clothes" })
            rewards.AddRange(load.readCSVForArray(table).Select(r => int.Parse(r["ID"])));
        rewards.AddRange(load.readCSVForArray("itemShop").Select(r => int.Parse(r["itemID"])));
        foreach (Dictionary<string, string> monster in load.readCSVForDict("monster").Values)
            rewards.AddRange(new[] { monster["winReward"], monster["loseReward"] }.Select(r => int.Parse(r.Split('|')[0])).Where(i => i != 0));
        foreach (int id in rewards)
        {
            Assert.True(g.allRewards.ContainsKey(id.ToString()), "no reward row " + id);
            // Every row is compared with row "1", which always exists because 1 is in the fixed
            // range.
            Assert.Equal(g.allRewards["1"].Count, g.allRewards[id.ToString()].Count);
        }
    }
}
