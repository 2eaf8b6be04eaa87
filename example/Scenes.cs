// The host's part: builds the objects of the scenes "menu" and "game" as the scene files would hold them,
// with only what the scripts look up, wired as the scene would wire them.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Each builder is registered under a scene name and creates that scene's objects directly, wiring
/// the script fields in code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register("menu", Menu);
        Engine.Register("game", Game);
    }

    /// <summary>
    /// Creates an object with the given component types and parents it; a null parent leaves it at
    /// the root.
    /// </summary>
    static GameObject Node(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Node(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// RectTransform is listed before T, so UI components are created on an object that already has
    /// a rect.
    /// </summary>
    static T UI<T>(string name, Transform parent) where T : Component
    {
        return Node(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = UI<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The sound listener is added before the caller's action, so the sound plays first.
    /// Sounder.Instance is read only at click time, which is why Sounder can be added at the end of
    /// a builder.
    /// </summary>
    static Button Button(string name, Transform parent, Action click)
    {
        Button button = UI<Button>(name, parent);
        button.onClick.AddListener(() => Sounder.Instance.PlayButtonSound());
        button.onClick.AddListener(click);
        return button;
    }

    static void Menu()
    {
        Transform canvas = UI<RectTransform>("Canvas", null);
        // Templates sit under an inactive parent, so they stay out of the live scene, and out of
        // the FindObjectsOfType lists in Program, until copied.
        Transform templates = Node("Templates", null).transform;
        templates.gameObject.SetActive(false);
        LvlButton level = UI<LvlButton>("LevelButton", templates);
        level.gameObject.AddComponent<Image>().sprite = new Sprite { name = "lvl_locked" };
        // The template button is not interactable, so Click and Screen skip it.
        level.gameObject.AddComponent<Button>().interactable = false;
        Label("Number", level.transform);
        GridLayoutGroup block = UI<GridLayoutGroup>("Block", templates);
        block.cellSize = new Vector2(100, 100);
        block.constraintCount = 5;

        MenuController menu = Add<MenuController>("MenuController");
        menu.Levels = UI<RectTransform>("Levels", canvas);
        menu.Levels.gameObject.AddComponent<GridLayoutGroup>().spacing = new Vector2(20, 20);
        menu.Scroll = UI<RectTransform>("Scroll", canvas);
        menu.PrefabBtn = level;
        menu.PrefabBlock = block;
        menu.lvl_opened = new Sprite { name = "lvl_opened" };
        menu.lvl_completed = new Sprite { name = "lvl_completed" };
        menu.Loading = UI<RectTransform>("Loading", canvas).gameObject;
        menu.ProgressBar = UI<Slider>("ProgressBar", menu.Loading.transform);
        Label("LoadingText", menu.Loading.transform, "Loading...");
        // The loading panel starts hidden, and its progress slider and label hide with it because
        // they are its children.
        menu.Loading.SetActive(false);
        Button("Survival", canvas, menu.LoadSurvival);
        Button("Quit", canvas, menu.Quit);

        URLsManager urls = Add<URLsManager>("URLsManager");
        urls.gameURL = "https://example.com/pigeon-simulator";
        urls.freeGamesURL = "https://example.com/free-games";
        // The lambdas read URLsManager.instance when the button is clicked, not while the scene is
        // being built.
        Button("GameURL", canvas, () => URLsManager.instance.OpenGameURL());
        Button("FreeGamesURL", canvas, () => URLsManager.instance.OpenFreeGamesURL());
        Add<Sounder>("Sounder");
    }

    static void Game()
    {
        Transform hud = UI<RectTransform>("HUD", null);
        // The "Player" tag is what Screen uses to list the player and to hide its child colliders.
        GameObject player_object = Node("Player", null, typeof(SphereCollider));
        player_object.tag = "Player";

        MissionPoints points = Add<MissionPoints>("MissionPoints");
        // Forty points are created, named "Point (1)" to "Point (40)" and all placed at (0, 0,
        // -40). InitPoints runs only after they exist.
        for (int i = 1; i <= 40; i++)
            Node("Point (" + i + ")", points.transform).transform.position = new Vector3(0, 0, -40);
        // A zero radius and a position 500 units back keep the task zone's collider out of reach
        // of the play area built here.
        TaskController task = Node("TaskZone", null, typeof(SphereCollider), typeof(TaskController)).GetComponent<TaskController>();
        task.GetComponent<SphereCollider>().radius = 0;
        task.transform.position = new Vector3(0, 0, -500);
        task.arrow = Node("Arrow", player_object.transform).transform;
        task.arrow.gameObject.SetActive(false);
        task.MP = points;
        // Mission.txt is read from the program folder; if it is missing, File.ReadAllText throws
        // and the scene is not built.
        task.Mission = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Mission.txt")));
        // Order matters here: the points are initialised before the missions are parsed, and
        // MissionObjects reads task.tasks, so it is called after ParseMissions.
        points.InitPoints();
        task.ParseMissions();
        task.SetReward();
        MissionObjects(task);

        MainConroller main = Add<MainConroller>("MainController");
        // The MainConroller fields are filled here; Windows later reads main.gold and
        // main.ally_controller, so those must be set first.
        main.task_controller = task;
        main.player = Player(player_object, hud);
        main.pull = Pull();
        main.spawn_controller = Add<BotController>("BotController");
        main.ally_controller = Add<AllyController>("AllyController");
        main.MCR = UI<MobileControlRig>("Stick", hud);
        main.gold = Label("Gold", hud);
        task.task_box = UI<MissionBox>("MissionBox", hud);
        task.task_box.task = Label("MissionText", task.task_box.transform);
        task.task_box.progress = Label("MissionProgress", task.task_box.transform);
        // The main controller and the task controller share one popup, so a new message replaces
        // whatever is showing.
        main.popup = task.popup = UI<PopupInfo>("InfoPopup", hud);
        main.popup.text = Label("InfoText", main.popup.transform);

        // Each zone's key names the pool entry it spawns, so the keys must match the template
        // names in Pull.
        Zone("RatZone", new Vector3(0, 0, 15), "Rat");
        Zone("CatZone", new Vector3(15, 0, 0), "Cat");
        Zone("CrowZone", new Vector3(-15, 0, 0), "Crow");
        Zone("WormZone", new Vector3(-15, 0, -15), "Worm");
        Zone("BreadZone", new Vector3(15, 0, -15), "Bread");
        // The barrel is local water, which Drink uses up; the lake is global and is never used up.
        Water("WaterBarrel", new Vector3(-5, 0, 5), false);
        Water("Lake", new Vector3(5, 0, 5), true);

        Windows(main, hud);
        GameObject pause = UI<RectTransform>("PauseWindow", hud).gameObject;
        // The pause window opens and closes together with Pause and Play; it starts hidden (see
        // SetActive(false) below).
        Button("Pause", hud, () => { main.Pause(); pause.SetActive(true); });
        Button("Play", pause.transform, () => { main.Play(true); pause.SetActive(false); });
        Button("Restart", pause.transform, main.Restart);
        Button("Menu", pause.transform, main.Menu);
        pause.SetActive(false);
        main.win_screen = UI<WinScreen>("WinScreen", hud);
        main.win_screen.anim = main.win_screen.gameObject.AddComponent<Animator>();
        // AE_ShowMoney is registered as a state event, so playing the "WinScreen" state sends that
        // message to the win screen's object.
        main.win_screen.anim.State("WinScreen").events.Add("AE_ShowMoney");
        main.win_screen.money = Label("Money", main.win_screen.transform);
        main.win_screen.Next = Button("Next", main.win_screen.transform, main.NextLevel).gameObject;
        Button("Restart", main.win_screen.transform, main.Restart);
        Button("Menu", main.win_screen.transform, main.Menu);
        main.win_screen.gameObject.SetActive(false);
        main.lose_screen = UI<LooseScrin>("LoseScreen", hud).gameObject;
        Label("LoseText", main.lose_screen.transform, "Your pigeon died");
        Button("Restart", main.lose_screen.transform, main.Restart);
        Button("Menu", main.lose_screen.transform, main.Menu);
        main.lose_screen.SetActive(false);

        // The debug panel gives buttons for granting levels and gold, winning, clearing saved data
        // and refilling the player.
        TestUI debug = UI<TestUI>("TestUI", hud);
        Button("AddLevel", debug.transform, debug.GetLvl);
        Button("AddGold", debug.transform, debug.GetGold);
        Button("Win", debug.transform, debug.Win);
        Button("ClearData", debug.transform, debug.ClearData);
        Button("Refill", debug.transform, debug.RefreshPlayer);
        Add<Sounder>("Sounder");
        Add<GMHZ_Show>("Ads");
    }

    // Mission objects, one a level: NPCs to save, or a chick to bring to its mother.
    static void MissionObjects(TaskController task)
    {
        SetObjActiveOnLevel missions = Add<SetObjActiveOnLevel>("MissionObjects");
        // Forty-one entries cover indexes 0 to 40, so task.tasks needs at least 41 entries or the
        // loop throws.
        missions.setInactiveObj = new GameObject[0];
        missions.setActiveObj = new GameObject[41];
        for (int i = 0; i <= 40; i++)
        {
            Transform mission = Node(" (" + i + ")", missions.transform).transform;
            missions.setActiveObj[i] = mission.gameObject;
            // A Save mission gets two non-eatable cats, at (-20, 0, 20) and (-22, 0, 20).
            if (task.tasks[i].action_req == TaskAction.Save)
                for (int j = 0; j < 2; j++)
                    Bot("Cat", mission, false).transform.position = new Vector3(-20 - 2 * j, 0, 20);
            // Only Bring missions get a chick at (0, 0, -3) and a "Mother"-tagged target at (0, 0,
            // -40), the same spot as the mission points.
            if (task.tasks[i].action_req != TaskAction.Bring)
                continue;
            Follower("Chick", mission).transform.position = new Vector3(0, 0, -3);
            GameObject mother = Node("Mother (" + i + ")", mission);
            mother.tag = "Mother";
            mother.transform.position = new Vector3(0, 0, -40);
        }
    }

    static PlayerController Player(GameObject player_object, Transform hud)
    {
        player_object.GetComponent<SphereCollider>().radius = 1;
        PlayerController player = player_object.AddComponent<PlayerController>();
        player.camera = Add<Camera>("Camera", player_object.transform);
        player.camera.transform.position = new Vector3(0, 5, -10);
        // Food is found within 1.5 units and enemies within 3; both searchers are children of the
        // player, so they move with it.
        player.food_searcher = Searcher<InterractableSercher>("FoodSearcher", player_object.transform, 1.5f);
        player.enemies_searcher = Searcher<EnemiesInterractibleSercher>("EnemiesSearcher", player_object.transform, 3);
        player.fly_slider = UI<Slider>("Fly", hud);
        // PlayerController.Update pairs indicators[i] with the stat (StatType)i, so this order
        // must follow StatType's order.
        player.indicators = new[] { "Health", "Energy", "Hunger", "Water" }.Select(name =>
        {
            Indicator indicator = UI<Indicator>(name + "Indicator", hud);
            indicator.fill = indicator.gameObject.AddComponent<Image>();
            indicator.anim = indicator.gameObject.AddComponent<Animator>();
            return indicator;
        }).ToArray();
        // The player's clouds are a ParticleSystem on a child object, driven by PlayerClouds.
        Node("Clouds", player_object.transform, typeof(ParticleSystem), typeof(PlayerClouds));
        Button("Action", hud, player.Action);
        return player;
    }

    static T Searcher<T>(string name, Transform player, float radius) where T : InterractableSercher
    {
        GameObject searcher = Node(name, player, typeof(SphereCollider), typeof(T));
        searcher.GetComponent<SphereCollider>().radius = radius;
        return searcher.GetComponent<T>();
    }

    // Pools: a child a key, whose first child is the inactive template.
    static MonoPull Pull()
    {
        // Each template becomes the first child of a node named after its key under MonoPull.
        // BotController.Remove relies on this layout (parent's parent is MonoPull) to hand pooled
        // objects back.
        MonoPull pull = Add<MonoPull>("MonoPull");
        GameObject popup = Node("Popup", null, typeof(TextMesh), typeof(MeshRenderer));
        InGamePopup text = popup.AddComponent<InGamePopup>();
        text.text = popup.GetComponent<TextMesh>();
        text.TTL = 1;
        text.speed = 1;
        GameObject bread = Node("Bread", null, typeof(SphereCollider));
        Food food = bread.AddComponent<Food>();
        food.task_keys = new[] { "Bread" };
        // Bread restores 5 health and 30 hunger.
        food.values = new[] { new StatValuePair { type = StatType.health, value = 5 }, new StatValuePair { type = StatType.hunger, value = 30 } };
        var templates = new[] { popup, bread, Bot("Rat", null, false).gameObject, Bot("Cat", null, false).gameObject,
            Bot("Crow", null, false).gameObject, Bot("Worm", null, true).gameObject, Follower("Ally", null).gameObject, Follower("Child", null).gameObject };
        // Single throws unless exactly one template is named "Crow"; the crow gets 50 health, and
        // the others keep the default.
        templates.Single(t => t.name == "Crow").GetComponent<NPCBehaviour>().health = 50;
        foreach (GameObject template in templates)
        {
            template.transform.SetParent(Node(template.name, pull.transform).transform);
            // Templates stay inactive; pooled copies are what appear in the scene.
            template.SetActive(false);
        }
        return pull;
    }

    static NPCBehaviour Bot(string key, Transform parent, bool eatable)
    {
        GameObject bot = Node(key, parent, typeof(SphereCollider));
        bot.GetComponent<SphereCollider>().radius = 1;
        // An eatable bot, the worm in Pull, is food (5 health, 20 hunger) and gets no Enemy tag
        // and no aggro range.
        if (eatable)
        {
            Food food = bot.AddComponent<Food>();
            food.task_keys = new[] { key };
            food.values = new[] { new StatValuePair { type = StatType.health, value = 5 }, new StatValuePair { type = StatType.hunger, value = 20 } };
        }
        NPCBehaviour npc = bot.AddComponent<NPCBehaviour>();
        if (!eatable)
        {
            bot.tag = "Enemy";
            // A squared range of 36 means aggro within 6 units.
            bot.AddComponent<NPCAutoBattleRange>().agrro_range_sqr = 36;
        }
        npc.task_keys = new[] { key };
        npc.reward = 20;
        npc.anim = bot.AddComponent<Animator>();
        // The animator states are created on demand by State, and these behaviours run when their
        // state is played.
        npc.anim.State("Attack").behaviours.Add(new NPCAttackSMB());
        npc.anim.State("Walk").behaviours.Add(new MotionSpeedSMB());
        npc.health_bar = Add<HealthIndicator>("HealthBar", bot.transform);
        npc.health_bar.anim_time = 0.5f;
        npc.health_bar.sr_back = Add<SpriteRenderer>("Back", npc.health_bar.transform);
        npc.health_bar.sr_fill = Add<SpriteRenderer>("Fill", npc.health_bar.transform);
        // Both health bar sprites start fully transparent, with alpha 0.
        npc.health_bar.sr_back.color = npc.health_bar.sr_fill.color = new Color(1, 1, 1, 0);
        return npc;
    }

    static FollwingAnimals Follower(string name, Transform parent)
    {
        GameObject animal = Node(name, parent, typeof(SphereCollider), typeof(FollwingAnimals));
        FollwingAnimals follower = animal.GetComponent<FollwingAnimals>();
        follower.anim = animal.AddComponent<Animator>();
        return follower;
    }

    static void Zone(string name, Vector3 position, string key)
    {
        SpawnZone zone = Node(name, null, typeof(SphereCollider), typeof(SpawnZone)).GetComponent<SpawnZone>();
        zone.transform.position = position;
        // The collider radius and activate_radius are both 5; at most 4 objects spawn within 2
        // units of the zone.
        zone.GetComponent<SphereCollider>().radius = zone.activate_radius = 5;
        zone.spawn_radius = 2;
        zone.max_objects = 4;
        zone.allowed_objects_keys = new[] { key };
    }

    static void Water(string name, Vector3 position, bool global)
    {
        GameObject water = Node(name, null, typeof(MeshRenderer), typeof(SphereCollider), typeof(water_barrel));
        water.tag = "water";
        water.transform.position = position;
        water.GetComponent<water_barrel>().global_water = global;
    }

    // The HUD's menu (statistics, herd and babies) and upgrade windows, and the tutorial that points at them.
    static void Windows(MainConroller main, Transform hud)
    {
        UpgradeBox upgrades = UI<UpgradeBox>("UpgradeWindow", hud);
        // The index i is captured separately for each item, so "BuyHealth" calls IncreaseStat(0)
        // and "BuyWater" calls IncreaseStat(3).
        UpgradeItem[] items = new[] { "Health", "Energy", "Hunger", "Water" }.Select((name, i) =>
        {
            UpgradeItem item = UI<UpgradeItem>(name + "Upgrade", upgrades.transform);
            item.slider = UI<Slider>(name + "Level", item.transform);
            item.price_label = Label(name + "Price", item.transform);
            item.button = Button("Buy" + name, item.transform, () => upgrades.IncreaseStat(i)).gameObject;
            return item;
        }).ToArray();
        upgrades.health = items[0];
        upgrades.energy = items[1];
        upgrades.hunger = items[2];
        upgrades.water = items[3];
        upgrades.gold = Label("UpgradeGold", upgrades.transform);
        // The upgrade window shares main's gold label, so both windows write to the same HUD text.
        upgrades.goldGUIText = main.gold;
        upgrades.crit = UI<Image>("Crit", upgrades.transform);
        upgrades.crit_locked = new Sprite { name = "crit_locked" };
        upgrades.crit_unlocked = new Sprite { name = "crit_unlocked" };
        Button("CloseUpgrades", upgrades.transform, () => upgrades.gameObject.SetActive(false));
        upgrades.gameObject.SetActive(false);

        StatisticBox stats = UI<StatisticBox>("Statistics", hud);
        stats.level = Label("Level", stats.transform);
        stats.health = Label("HealthStat", stats.transform);
        stats.energy = Label("EnergyStat", stats.transform);
        stats.hunger = Label("HungerStat", stats.transform);
        stats.water = Label("WaterStat", stats.transform);
        stats.herd_parent = UI<RectTransform>("Herd", stats.transform);
        // There are four herd icons under "Herd" and three baby icons; all of them start hidden
        // below.
        stats.herd = Enumerable.Range(1, 4).Select(i => Label("Ally" + i, stats.herd_parent, "Ally " + i).gameObject).ToArray();
        stats.breed = Enumerable.Range(1, 3).Select(i => Label("Baby" + i, stats.transform, "Baby " + i).gameObject).ToArray();
        foreach (GameObject icon in stats.herd.Concat(stats.breed))
            icon.SetActive(false);
        stats.message_herd = Label("NoHerd", stats.transform, "You have no herd yet");
        stats.message_breed = Label("NoBabies", stats.transform, "You have no babies yet");
        Button("AddAlly", stats.transform, main.ally_controller.AddAlly);
        Button("AddChild", stats.transform, main.ally_controller.AddChild);
        // This button and the PigeonMenu button are kept so the tutorial can point at their rects.
        Button upgrades_button = Button("Upgrades", stats.transform, upgrades.Show);
        Button("CloseStatistics", stats.transform, () => stats.gameObject.SetActive(false));
        stats.gameObject.SetActive(false);
        Button menu_button = Button("PigeonMenu", hud, stats.Show);

        TutorialController tutorial = UI<TutorialController>("Tutorial", hud);
        tutorial.message = Label("TutorialText", tutorial.transform);
        tutorial.arrow = UI<RectTransform>("TutorialArrow", tutorial.transform);
        tutorial.popup = UI<RectTransform>("TutorialPopup", tutorial.transform);
        tutorial.clicker = Button("Clicker", tutorial.transform, tutorial.OnClick);
        // The tutorial's arrow values (16) and popup positions (2) are left as zero vectors.
        tutorial.arrow_values = new Vector3[16];
        tutorial.popup_positions = new Vector2[2];
        tutorial.whale_menu = menu_button.GetComponent<RectTransform>();
        tutorial.upgrages = upgrades_button.GetComponent<RectTransform>();
        tutorial.window = stats.GetComponent<RectTransform>();
        tutorial.gameObject.SetActive(false);
        // The tutorial starts inactive; main keeps it in tutorialObj.
        main.tutorialObj = tutorial.gameObject;
    }
}
