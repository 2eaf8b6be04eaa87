/*
 * Checks the game's rules directly on StaticData, AllyInfo and Task, or by playing chosen levels
 * through the Play helpers.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The rules that the game rests on.
public class RuleTests
{
    [Fact]
    public void Gold_raises_the_level_only_past_its_step()
    {
        Menu();
        // The step is 100. Adding 100 keeps level 1; one more makes level 2, carrying 1 into
        // GoldTotal while GoldCurrent keeps all 101. The level is saved to prefs at once.
        StaticData.AddGold(100);
        Assert.Equal(1, StaticData.PlayerLevel);
        StaticData.AddGold(1);
        Assert.Equal(new[] { 2, 1, 101 }, new[] { StaticData.PlayerLevel, StaticData.GoldTotal, StaticData.GoldCurrent });
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerLevel"));
        // From level 29, each add of 30000 is expected to raise one level, reaching 31.
        StaticData.PlayerLevel = 29;
        StaticData.AddGold(30000);
        StaticData.AddGold(30000);
        Assert.Equal(31, StaticData.PlayerLevel);
    }

    [Fact]
    public void Herd_and_babies_capacity_follow_the_level_up_to_the_full_count()
    {
        Menu();
        AllyInfo info = StaticData.ally_info;
        // At level 1 both capacities are 0, with allies next at level 5 and babies at 10. At level
        // 15 the capacities are 2 allies and 1 baby, with allies next at 25.
        Assert.Equal(new[] { 0, 0, 5, 10 }, new[] { info.AllyCapacity, info.ChildCapacity, info.NextAllyLevel, info.NextChildLevel });
        StaticData.PlayerLevel = 15;
        Assert.Equal(new[] { 2, 1, 25 }, new[] { info.AllyCapacity, info.ChildCapacity, info.NextAllyLevel });
        StaticData.PlayerLevel = 35;
        // At level 35 the capacities are 4 and 3. Counts of 3 and 2 still allow more; 4 and 3
        // allow none.
        info.Init(3, 2);
        Assert.Equal(new[] { 4, 3 }, new[] { info.AllyCapacity, info.ChildCapacity });
        Assert.True(info.AllyAllowed && info.ChildAllowed);
        info.Init(4, 3);
        Assert.False(info.AllyAllowed || info.ChildAllowed);
    }

    [Fact]
    public void Task_copy_keeps_the_task_in_a_list_of_its_own()
    {
        // The escaped "\\n" becomes a real newline in the copy, and TotalReq sums 3 + 2 = 5.
        var task = new Task("Kill\\nRats", TaskAction.Kill, null, new Task.TaskKeyValuePair("Rat", 3)) { reward = 50 };
        task.task_keys_values.Add(new Task.TaskKeyValuePair("Cat", 2));
        Task copy = task.Copy();
        Assert.Equal("Kill\nRats", copy.description);
        Assert.Equal(new[] { 5, 50 }, new[] { copy.TotalReq, copy.reward });
        // Changing the copy's first pair and clearing its list leave the original's total at 5, so
        // the copy owns its own list and pairs.
        copy.task_keys_values[0].value--;
        copy.task_keys_values.Clear();
        Assert.Equal(5, task.TotalReq);
        // A null pair list counts as 0.
        Assert.Equal(0, new Task { task_keys_values = null }.TotalReq);
    }

    [Fact]
    public void Eat_mission_counts_its_bots_and_not_other_food()
    {
        // On level 7, eating a worm counts 1 of 2, and three worms remain.
        Game(7);
        Walk(-1, -1, 3);
        Do("click Action");
        Assert.Equal("Completed: 1/2", Text("MissionProgress"));
        Assert.Equal(3, Bots("Worm").Length);
        // Eating bread there does not count, and three breads are still present.
        Walk(1, 0, 6);
        Do("click Action");
        Assert.Equal("Completed: 1/2", Text("MissionProgress"));
        Assert.Equal(3, Object.FindObjectsOfType<Food>().Count(f => f.name == "Bread(Clone)"));
    }

    [Fact]
    public void Bite_mission_spawns_its_target_and_counts_each_bite()
    {
        // On level 5 the crow is spawned as the task's point. Each bite counts, and the third
        // wins.
        Game(5);
        NPCBehaviour crow = Bots("Crow").Single();
        Assert.Same(crow.transform, Main.task_controller.Current_task.point);
        Walk(0, 1, 0.4f);
        Do("click Action", "click Action");
        Assert.Equal("Completed: 2/3", Text("MissionProgress"));
        Do("click Action");
        Assert.True(Main.win_screen.gameObject.activeSelf);
    }

    [Fact]
    public void Reach_and_bring_missions_complete_in_their_zone_which_the_arrow_points_at()
    {
        // On level 2 the arrow points toward -z. Five seconds back, about 25 units, is not enough;
        // one more second reaches the zone.
        Game(2);
        Assert.True(Main.task_controller.arrow.gameObject.activeSelf);
        Assert.Equal(-1, (Main.task_controller.arrow.rotation * Vector3.up).z, 2);
        Walk(0, -1, 5);
        Assert.False(Main.win_screen.gameObject.activeSelf);
        Walk(0, -1, 1);
        Assert.True(Main.win_screen.gameObject.activeSelf);
        // Level 6 completes after four seconds back, about 20 units.
        Game(6);
        Walk(0, -1, 4);
        Assert.True(Main.win_screen.gameObject.activeSelf);
    }

    [Fact]
    public void Last_level_completes_without_unlocking_or_offering_a_next()
    {
        // On the last level, completion keeps the highest level at 40 and hides Next.
        Game(40);
        StaticData.HigestLevel = 40;
        Main.task_controller.CompleteMission();
        Assert.Equal(40, StaticData.HigestLevel);
        Assert.False(Main.win_screen.Next.activeSelf);
    }

    [Fact]
    public void Upgrades_are_refused_without_gold_and_end_at_level_ten()
    {
        Game(1);
        // 100 gold is expected to fall short of the energy price, so gold and level stay as they
        // were.
        StaticData.GoldCurrent = 100;
        StaticData.StatLevels[StatType.water] = 10;
        StaticData.PlayerLevel = 21;
        Do("click PigeonMenu", "click Upgrades", "click BuyEnergy");
        Assert.Equal(new[] { 100, 1 }, new[] { StaticData.GoldCurrent, StaticData.StatLevels[StatType.energy] });
        // Water at level 10 removes its buy button, and level 21 shows crit as unlocked.
        Assert.Null(Object.FindObjectsOfType<UnityEngine.UI.Button>().FirstOrDefault(b => b.name == "BuyWater"));
        Assert.Equal("crit_unlocked", Find<UnityEngine.UI.Image>("Crit").sprite.name);
    }
}
