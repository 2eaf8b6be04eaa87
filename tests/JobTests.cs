/*
 * The tests play the game end to end through the Play helpers. Each resets the prefs, loads the
 * menu or game scene, and drives it with text commands such as click, wait, move, slide and key.
 * It then checks UI texts, StaticData, PlayerPrefs and scene objects. Durations come from wait
 * commands, so the asserted timings are simulated seconds. Printed captures console output, which
 * is how ad, rate-us and link output is checked. The numbers asserted here come from the game's
 * data, and several tests rely on one another's findings, such as a walking speed of about 5 units
 * a second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

// One short test for each thing the game does, through the example's scenes.
public class JobTests
{
    /// <summary>
    /// Console.Out is restored in finally, so a failing action cannot leave later output captured.
    /// </summary>
    static string Printed(Action action)
    {
        TextWriter stdout = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(stdout); }
        return printed.ToString();
    }

    [Fact]
    public void Level_menu_shows_forty_levels_in_blocks_opened_up_to_the_highest()
    {
        Menu();
        // With highest level 3 and mission level 2, levels 1 and 3 are expected drawn as
        // completed, 2 as opened and 4 as locked and not clickable.
        StaticData.HigestLevel = 3;
        StaticData.MissionLevel = 2;
        Engine.Load("menu");
        Transform levels = Find<RectTransform>("Levels");
        Assert.Equal(new[] { "Block_1", "Block_2", "Block_3" }, Enumerable.Range(0, levels.childCount).Select(i => levels.GetChild(i).name));
        // The forty levels are split 15, 15 and 10 over three blocks.
        Assert.Equal(new[] { 15, 15, 10 }, Enumerable.Range(0, 3).Select(i => levels.GetChild(i).childCount));
        Assert.Equal(new[] { "lvl_completed", "lvl_opened", "lvl_completed", "lvl_locked" },
            new[] { "1", "2", "3", "4" }.Select(n => Find<LvlButton>(n).GetComponent<Image>().sprite.name));
        Assert.False(Find<LvlButton>("4").btn.interactable);
    }

    [Fact]
    public void Level_button_shows_the_loading_bar_for_five_seconds_then_loads_the_game()
    {
        Menu();
        // After 2 of the 5 loading seconds the bar should be near 2/5 = 0.4, so it is checked
        // within 0.3 to 0.5. A further 3.1 seconds passes 5 and the game loads.
        Do("click 1", "wait 2");
        Assert.Equal("menu", Engine.scene);
        Assert.InRange(Find<Slider>("ProgressBar").value, 0.3f, 0.5f);
        Do("wait 3.1");
        Assert.Equal("game", Engine.scene);
        Assert.Equal("[1] Kill Rat 3 1", Text("MissionText"));
    }

    [Fact]
    public void Escape_quits_links_open_and_the_URL_manager_lives_on_once()
    {
        Menu();
        URLsManager urls = URLsManager.instance;
        // Link clicks are expected to print their URLs, so both addresses must appear in the
        // captured output.
        string printed = Printed(() => Do("click GameURL", "click FreeGamesURL"));
        Assert.Contains(urls.gameURL, printed);
        Assert.Contains(urls.freeGamesURL, printed);
        // Reloading the menu must leave exactly one URLsManager, the same instance as before.
        Engine.Load("menu");
        Assert.Same(urls, Object.FindObjectsOfType<URLsManager>().Single());
        Do("key Escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Game_start_shows_the_task_and_gold_and_survival_turns_timed_ads_on()
    {
        Game(1);
        Assert.Equal("[1] Kill Rat 3 1", Text("InfoText"));
        Assert.Equal("Completed: 0/3", Text("MissionProgress"));
        Assert.Equal("0", Text("Gold"));
        // Level 1 leaves timed ads off; level 0, the survival mission, turns them on.
        Assert.False(GMHZ_Show.Instance.show_on_timer);
        Game(0);
        Assert.Equal("[0] Survive!", Text("MissionText"));
        Assert.True(GMHZ_Show.Instance.show_on_timer);
    }

    [Fact]
    public void Tutorial_goes_through_its_steps_once()
    {
        Game(1, tutorial: true);
        // Nine Clicker clicks advance the tutorial; a tenth finds no active button, because the
        // next step waits on PigeonMenu.
        Do(Enumerable.Repeat("click Clicker", 9).ToArray());
        Assert.StartsWith("no active button", Do("click Clicker"));
        Do("click PigeonMenu", "click Clicker", "click Clicker", "click Clicker", "click Clicker", "click Upgrades");
        Assert.Equal("Good luck!", Text("TutorialText"));
        Do("click Clicker");
        Assert.False(Main.tutorialObj.activeSelf);
        // Completion is stored in prefs, so reloading the game keeps the tutorial hidden.
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialCompleted"));
        Engine.Load("game");
        Assert.False(Main.tutorialObj.activeSelf);
    }

    [Fact]
    public void Kills_count_for_the_mission_and_the_next_target_is_kept()
    {
        Game(1);
        // At about 5 units a second, three seconds forward reach z 15, where the rat zone spawns.
        Walk(0, 1, 3);
        HitUntil(() => Text("MissionProgress") == "Completed: 1/3");
        Assert.Equal("Completed: 1/3", Text("MissionProgress"));
        NPCBehaviour target = Bots("Rat").Single(b => b.dontDestroy);
        // After a kill, the bot marked dontDestroy is expected to stay and remain the current
        // task's point.
        Assert.Same(target.transform, Main.task_controller.Current_task.point);
    }

    [Fact]
    public void Completed_mission_shows_the_win_screen_pays_and_unlocks_the_next_level()
    {
        Game(1);
        Walk(0, 1, 3);
        // The win screen prints rate-us and ad output and stops time.
        string printed = Printed(() => HitUntil(() => Main.win_screen.gameObject.activeSelf));
        Assert.Contains("Rate-us", printed);
        Assert.Contains("ad would show", printed);
        Assert.Equal(0, Time.timeScale);
        // Money counts up over about a second: it is partway at 0.5 seconds and reaches 100 by 1.1
        // seconds.
        Do("wait 0.5");
        Assert.InRange(int.Parse(Text("Money")), 1, 99);
        Do("wait 0.6");
        Assert.Equal("100", Text("Money"));
        // The 160 saved matches the level's reward of 100, which the editor test reads for task 1,
        // plus three rat kills at 20 each.
        Assert.Equal(2, StaticData.HigestLevel);
        Assert.Equal(160, PlayerPrefs.GetInt("GoldCurrent"));
        Assert.True(Main.win_screen.Next.activeSelf);
    }

    [Fact]
    public void Kill_pays_its_reward_with_a_popup_sound_and_level_up()
    {
        Game(0);
        // 90 total plus a 20 reward crosses the 100 step that the gold rule test shows, so the
        // level becomes 2.
        StaticData.GoldTotal = 90;
        Walk(0, 1, 3);
        HitUntil(() => StaticData.GoldCurrent > 0);
        Assert.Equal("20", Text("Gold"));
        Assert.Equal(2, StaticData.PlayerLevel);
        Assert.Equal("Level UP!", Text("InfoText"));
        Assert.Contains(Object.FindObjectsOfType<TextMesh>(), t => t.text == "+20");
        Assert.True(Sounder.Instance.IsPlaying("event"));
    }

    [Fact]
    public void Buying_an_upgrade_takes_its_price_and_raises_the_stat()
    {
        Game(1);
        StaticData.GoldCurrent = 1000;
        Do("click PigeonMenu", "click Upgrades");
        // A health upgrade costs 200 at level 1, which leaves 1000 - 200 = 800. The next costs
        // 300, and max health becomes 120.
        Assert.Equal("200", Text("HealthPrice"));
        Do("click BuyHealth");
        Assert.Equal("800", Text("UpgradeGold"));
        Assert.Equal("300", Text("HealthPrice"));
        Assert.Equal(120, Player.Stats.GetMaxValue(StatType.health));
        Assert.Equal(2, PlayerPrefs.GetInt("HealthLevel"));
    }

    [Fact]
    public void Statistics_show_level_stats_herd_and_babies()
    {
        Game(1);
        Do("click PigeonMenu");
        Assert.Equal("Level: 1", Text("Level"));
        Assert.Equal("Health: 100", Text("HealthStat"));
        Assert.True(Find<Text>("NoHerd").gameObject.activeSelf);
        // Init(2, 1) gives two allies and one baby. Closing and reopening the panel is what
        // rebuilds the list without NoHerd.
        StaticData.ally_info.Init(2, 1);
        Do("click CloseStatistics", "click PigeonMenu");
        string[] shown = Object.FindObjectsOfType<Text>().Select(t => t.name).ToArray();
        Assert.DoesNotContain("NoHerd", shown);
        Assert.Equal(new[] { "Ally1", "Ally2", "Baby1" }, shown.Where(n => n.StartsWith("Ally") || n.StartsWith("Baby")));
    }

    [Fact]
    public void Player_moves_flies_gets_hungry_panics_and_dies()
    {
        Game(1);
        // One second right at about 5 units a second puts x at 5, and moving drains energy and
        // hunger.
        Walk(1, 0, 1);
        Assert.Equal(5, Player.position.x, 2);
        Assert.True(Player.Stats[StatType.energy] < 100);
        Assert.True(Player.Stats[StatType.hunger] < 100);
        // The fly slider lifts the player to height 30 and starts the cloud particles.
        Do("slide Fly 1", "wait 0.1");
        Assert.Equal(30, Player.position.y, 2);
        Assert.True(Find<ParticleSystem>("Clouds").isPlaying);
        // Zero hunger and low health set the first indicator to panic. Twenty seconds later the
        // lose screen shows and time stops.
        Player.Stats.SetCurrentValue(StatType.hunger, 0);
        Player.Stats.SetCurrentValue(StatType.health, 10);
        Do("wait 0.1");
        Assert.True(Player.indicators[0].Panic);
        Do("wait 20");
        Assert.True(Main.lose_screen.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Eating_restores_and_counts_and_water_barrels_refill_then_come_back()
    {
        // Eating on level 3 adds 30 food to hunger 10. Drain during the walk allows 38 to 40, and
        // the meal counts for the mission.
        Game(3);
        Player.Stats.SetCurrentValue(StatType.hunger, 10);
        Walk(1, -1, 3);
        Do("click Action");
        Assert.Contains(Object.FindObjectsOfType<TextMesh>(), t => t.text == "Health +5 \n Food +30");
        Assert.InRange(Player.Stats[StatType.hunger], 38, 40);
        Assert.Equal("Completed: 1/3", Text("MissionProgress"));

        Game(1);
        Player.Stats.SetCurrentValue(StatType.water, 10);
        Walk(-1, 1, 1);
        Do("click Action");
        Assert.InRange(Player.Stats[StatType.water], 99, 100);
        GameObject barrel = Find<water_barrel>("WaterBarrel").gameObject;
        // A drained barrel loses its water tag until 30 seconds pass. The lake keeps its tag after
        // drinking.
        Assert.Equal("Untagged", barrel.tag);
        Do("wait 30.1");
        Assert.Equal("water", barrel.tag);
        Walk(1, 0, 2);
        Do("click Action");
        Assert.Equal("water", Find<water_barrel>("Lake").tag);
    }

    [Fact]
    public void Enemies_fight_in_range_lose_health_and_calm_down_out_of_it()
    {
        // Level 4 sets a cat fight. A bar alpha of 1 means the cat is in battle, and the player
        // has taken damage.
        Game(4);
        Walk(-1, 1, 4);
        Do("wait 1.1");
        NPCBehaviour cat = Bots("Cat").First(b => b.transform.position.x == -20);
        Assert.Equal(1, cat.health_bar.sr_fill.color.a, 2);
        Assert.True(Player.Stats[StatType.health] < 100);
        Do("click Action");
        // One hit halves the cat's bar and a second kills it, counting 1 of 2.
        Assert.Equal(0.5f, cat.health_bar.value);
        Do("click Action");
        Assert.Equal("Completed: 1/2", Text("MissionProgress"));
        Walk(1, -1, 2);
        // Away from the remaining cat its bar fades to alpha 0. Its animator speed then follows
        // the Speed parameter.
        Do("wait 1.6");
        NPCBehaviour other = Bots("Cat").Single();
        Assert.Equal(0, other.health_bar.sr_fill.color.a, 2);
        other.anim.SetFloat("Speed", 2);
        other.anim.Play("Walk");
        Do("wait 0.1");
        Assert.Equal(2, other.anim.speed);
    }

    [Fact]
    public void Spawn_zone_pops_objects_on_entry_and_returns_them_on_exit()
    {
        Game(0);
        Transform pool = Find<MonoPull>("MonoPull").transform.Find("Rat");
        Walk(0, 1, 3);
        NPCBehaviour[] rats = Bots("Rat");
        // Entering the zone pops four rats within 2 units of (0, 0, 15); 4.01 allows for rounding
        // on the squared distance.
        Assert.Equal(4, rats.Length);
        Assert.All(rats, r => Assert.InRange(Vector3.SqrMagnitude(r.transform.position - new Vector3(0, 0, 15)), 0, 4.01f));
        Assert.Equal(5, pool.childCount);
        Walk(0, -1, 3);
        Assert.Empty(Bots("Rat"));
        Walk(0, 1, 3);
        Assert.Equal(4, Bots("Rat").Length);
        // After leaving and re-entering, the pool still holds 5 children, so objects are reused
        // rather than added.
        Assert.Equal(5, pool.childCount);
    }

    [Fact]
    public void Herd_grows_from_level_five_and_follows_the_player()
    {
        Game(1);
        Do("click PigeonMenu", "click AddAlly");
        // AddAlly is refused below level 5. At level 5 one ally is added, and a baby still needs
        // level 10.
        Assert.Equal("Reach level 5 for a bigger herd", Text("InfoText"));
        StaticData.PlayerLevel = 5;
        Do("click AddAlly", "click AddChild");
        Assert.Equal("Reach level 10 for more babies", Text("InfoText"));
        Assert.Equal(1, StaticData.ally_info.AllyCount);
        // Reloading spawns the ally, which falls out of range and follows as the player walks
        // right.
        Engine.Load("game");
        FollwingAnimals ally = Find<FollwingAnimals>("Ally(Clone)");
        Vector3 start = ally.transform.position;
        Walk(1, 0, 4);
        Do("wait 1");
        Assert.True(ally.out_of_range);
        Assert.True(ally.transform.position.x > start.x + 1);
    }

    [Fact]
    public void Progress_is_saved_to_the_prefs_file_and_cleared_by_clear_data()
    {
        Game(1);
        StaticData.GoldCurrent = 1000;
        Do("click PigeonMenu", "click Upgrades", "click BuyEnergy");
        StaticData.ally_info.AllyCount = 2;
        // ReadPrefsAgain, then zeroing the fields before Load, proves the values come from the
        // prefs file. The values are 1000 - 200 = 800 gold, energy level 2 and 2 allies.
        Engine.ReadPrefsAgain();
        StaticData.GoldCurrent = 0;
        StaticData.ally_info.Init(0, 0);
        StaticData.Load();
        Assert.Equal(800, StaticData.GoldCurrent);
        Assert.Equal(2, StaticData.StatLevels[StatType.energy]);
        Assert.Equal(2, StaticData.ally_info.AllyCount);
        // ClearData resets gold, energy level and allies to 0, 1 and 0, and returns to the menu.
        Do("click ClearData");
        Engine.ReadPrefsAgain();
        StaticData.Load();
        Assert.Equal(new[] { 0, 1, 0 }, new[] { StaticData.GoldCurrent, StaticData.StatLevels[StatType.energy], StaticData.ally_info.AllyCount });
        Assert.Equal("menu", Engine.scene);
    }

    [Fact]
    public void Pause_play_next_level_last_level_restart_and_menu()
    {
        Game(1);
        // Pause stops time and hides the movement rig; Play restores both.
        Do("click Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.False(Main.MCR.gameObject.activeSelf);
        Do("click Play");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Main.MCR.gameObject.activeSelf);
        Do("click Win", "click Next");
        Assert.Equal("[2] Reach Park 0 2", Text("MissionText"));
        StaticData.HigestLevel = 3;
        // With highest level 3, LoadLast opens level 3, which is shown after one frame.
        Main.LoadLast();
        Engine.Frame();
        Assert.Equal("[3] Eat Bread 3 3", Text("MissionText"));
        MainConroller before = Main;
        // Restart builds a new MainConroller on the same mission; Menu restores normal time.
        Do("click Pause", "click Restart");
        Assert.NotSame(before, Main);
        Assert.Equal("[3] Eat Bread 3 3", Text("MissionText"));
        Do("click Pause", "click Menu");
        Assert.Equal("menu", Engine.scene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Sounds_play_on_a_free_source_else_on_any()
    {
        Menu();
        // Five event plays occupy sources. A click still gets a source for BtnDown, after which
        // four sources hold the event clip, and the clip ends within 0.6 seconds.
        for (int i = 0; i < 5; i++)
            Sounder.Instance.Play("event");
        Assert.False(Sounder.Instance.IsPlaying("BtnDown"));
        Do("click GameURL");
        Assert.True(Sounder.Instance.IsPlaying("BtnDown"));
        Assert.Equal(4, Sounder.Instance.GetComponentsInChildren<AudioSource>().Count(s => s.clip.name == "event"));
        Do("wait 0.6");
        Assert.False(Sounder.Instance.IsPlaying("event"));
    }

    [Fact]
    public void Debug_panel_gives_level_gold_win_refill_and_clears_data()
    {
        Game(1);
        // The debug buttons give 1000 gold and level 3, Refill restores health to 100, and Win
        // opens the win screen.
        Do("click AddLevel", "click AddGold");
        Assert.Equal(1000, StaticData.GoldCurrent);
        Assert.Equal(3, StaticData.PlayerLevel);
        Player.Stats.SetCurrentValue(StatType.health, 10);
        Do("click Refill");
        Assert.Equal(100, Player.Stats[StatType.health]);
        Do("click Win");
        Assert.True(Main.win_screen.gameObject.activeSelf);
        Do("click ClearData");
        Assert.Equal("menu", Engine.scene);
        Assert.Equal(0, StaticData.GoldCurrent);
    }

    [Fact]
    public void Editor_tools_rebuild_missions_points_objects_and_sources()
    {
        Game(1);
        TaskController task = Main.task_controller;
        // The rewards for tasks 0, 1, 5 and 6 are 0, 100, 500 and 550.
        Assert.Equal(new[] { 0, 100, 500, 550 }, new[] { 0, 1, 5, 6 }.Select(i => task.tasks[i].reward));
        // ParseDescriptions writes comma-separated descriptions; ParseMissions and SetMission then
        // give the bracketed form.
        task.ParseDescriptions();
        Assert.Equal("Reach,Park,0,2", task.tasks[1].description);
        task.ParseMissions();
        task.mission = 2;
        task.SetMission();
        Assert.Equal("[2] Reach Park 0 2", task.Current_task.description);
        Assert.Equal("Point (7)", task.MP["7"].name);
        SetObjActiveOnLevel missions = task.SOAL;
        missions.InstatuateSetActiveObj();
        // Moving child 3 first and re-initialising must still list " (0)" to " (40)" in order, 41
        // objects.
        missions.transform.GetChild(3).SetAsFirstSibling();
        missions.InitSetActiveObj();
        Assert.Equal(Enumerable.Range(0, 41).Select(i => " (" + i + ")"), missions.setActiveObj.Select(o => o.name));
        SpawnZone zone = Find<SpawnZone>("RatZone");
        zone.transform.position = new Vector3(0, 7, 15);
        // AttachToGround drops the zone from height 7 to 0.
        zone.AttachToGround();
        Assert.Equal(0, zone.transform.position.y);
        // Refresh rebuilds the sound sources to match SourcesCount.
        Sounder.Instance.SourcesCount = 3;
        Sounder.Instance.Refresh();
        Assert.Equal(3, Sounder.Instance.transform.childCount);
        Engine.Load("menu");
        Object.FindObjectOfType<MenuController>().ClearData();
        Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
    }

    [Fact]
    public void Mission_objects_show_for_their_level_and_are_found_by_key()
    {
        Game(4);
        SetObjActiveOnLevel missions = Main.task_controller.SOAL;
        // On level 4 only object " (4)" is active. It holds the Cat bot and has radius 5.
        Assert.Equal(new[] { " (4)" }, missions.setActiveObj.Where(o => o.activeSelf).Select(o => o.name));
        Assert.Equal(" (4)", missions.FindInMissiongOjectsNPCWithKey("Cat").parent.name);
        Assert.Equal(5, missions.GetRadius());
        Game(6);
        missions = Main.task_controller.SOAL;
        Assert.Equal("Mother (6)", missions.GetPointTarget(6).name);
        // On level 6 the follower is teleported to z 40.
        missions.TeleportFollowNPC();
        Assert.Equal(40, missions.setActiveObj[6].GetComponentInChildren<FollwingAnimals>().transform.position.z, 2);
        missions.setActiveObj[14].SetActive(true);
        // With object 14 active too, GetPointTarget(1) gives null.
        Assert.Null(missions.GetPointTarget(1));
    }

    [Fact]
    public void Task_aux_zone_is_placed_and_reached()
    {
        Game(0);
        var aux = new GameObject("Aux", typeof(SphereCollider), typeof(TaskAuxScript)).GetComponent<TaskAuxScript>();
        aux.arrow = new GameObject("AuxArrow").transform;
        aux.positions = new[] { null, new GameObject("Target").transform };
        aux.positions[1].position = new Vector3(0, 0, -20);
        aux.radiuses = new float[] { 0, 5 };
        // Mission 0 has a null position and radius 0, so the collider is disabled and the arrow
        // hidden.
        aux.SetMission(0);
        Assert.False(aux.GetComponent<SphereCollider>().enabled);
        Assert.False(aux.arrow.gameObject.activeSelf);
        bool reached = false;
        aux.OnZoneReached += () => reached = true;
        aux.SetMission(1);
        Assert.False(aux.correct_zone);
        // The target is at z -20 with radius 5. Three seconds back at about 5 units a second
        // brings the player about 5 units from it, setting the flag and firing the event.
        Walk(0, -1, 3);
        Assert.True(reached && aux.correct_zone);
        Assert.Equal(60, aux.arrow.eulerAngles.x, 2);
    }

    [Fact]
    public void Flip_coin_gives_both_sides()
    {
        // A hundred flips are expected to show both values.
        var sides = Enumerable.Range(0, 100).Select(i => Lib.RND.FlipCoin()).Distinct();
        Assert.Equal(2, sides.Count());
    }
}
