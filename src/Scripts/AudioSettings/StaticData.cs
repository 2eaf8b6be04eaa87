/*
 * Holds game-wide progress in static fields: gold, player and mission level, stat upgrade levels,
 * ally and child counts, tutorial state and the loaded audio clips. Init runs once per run: it
 * builds the stat tables, loads the clips under Resources/sound, then restores saved values from
 * PlayerPrefs or writes defaults. AddGold, LoadDefault and the AllyInfo setters write the whole
 * state back through Save. AllyInfo turns PlayerLevel into how many allies and children may be
 * held.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticData
{
    public static Dictionary<StatType, int> StatLevels;
    public static Dictionary<StatType, int[]> StatUpgradePrices;


    public static int GoldCurrent = 1000;
    public static int GoldTotal;
    public static int PlayerLevel = 1;
    public static int MissionLevel = 1;
    /// <summary>
    /// Gold needed to finish each player level: entry PlayerLevel-1 is the threshold for the
    /// current level, and levels past the last entry reuse the final value.
    /// </summary>
    public static int[] GoldToLevel = new int[] { 100, 130, 156, 187, 225, 270, 323,388, 466, 559, 671, 805, 966, 1159, 1391, 1669, 2003, 2403, 2884, 3461,4153, 4984, 7177, 8612, 10335, 12402, 14882, 17858, 21430 };

    public static Dictionary<string, AudioClip> Audio;

    public static int HigestLevel = 1;
    public static bool TutorialCompleted = false;

    public static AllyInfo ally_info;


    public static void AddGold(int value)
    {
        GoldTotal += value;
        GoldCurrent += value;
        // Carries at most one level-up per call. With PlayerLevel 1 and GoldTotal 90, adding 20
        // gives 110 > 100, so GoldTotal becomes 10 and PlayerLevel becomes 2; GoldTotal thus holds
        // progress within the current level.
        if (GoldTotal > GoldToLevel[Mathf.Min(PlayerLevel, GoldToLevel.Length) - 1])
        {
            GoldTotal -= GoldToLevel[Mathf.Min(PlayerLevel, GoldToLevel.Length) - 1];
            PlayerLevel++;
        }
        Save();
    }



    private static bool loaded = false;
    public static void Init()
    {
        // Later calls return at once, so saved values are not reloaded over in-game changes.
        if (loaded) return;

        // Must exist before Load, which fills it through AllyInfo.Init; Save, reached from
        // LoadDefault, reads both it and StatLevels.
        ally_info = new AllyInfo();

        StatLevels = new Dictionary<StatType, int>();
        StatLevels.Add(StatType.health, 1);
        StatLevels.Add(StatType.energy, 1);
        StatLevels.Add(StatType.hunger, 1);
        StatLevels.Add(StatType.water, 1);

        StatUpgradePrices = new Dictionary<StatType, int[]>();
        StatUpgradePrices.Add(StatType.health, new int[] { 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 });
        StatUpgradePrices.Add(StatType.energy, new int[] { 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 });
        StatUpgradePrices.Add(StatType.hunger, new int[] { 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 });
        StatUpgradePrices.Add(StatType.water, new int[] { 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100 });

        InitAudio();

        // Replaces the field initializers, including GoldCurrent's 1000, with saved values or with
        // LoadDefault's zeros.
        Load();

        loaded = true;
    }

    public static int GetUpgradePrice(StatType type)
    {
        // Stat level 1 maps to the first price, so level 1 costs 200 and level 10 costs 1100.
        return StatUpgradePrices[type][StatLevels[type] - 1];
    }

    public static int GetStatValue(StatType type)
    {
        // Level 1 gives 100, and each extra level adds 20.
        return 80 + StatLevels[type] * 20;
    }

    private static void InitAudio()
    {
        Audio = new Dictionary<string, AudioClip>();
        string SoundPath = "sound";
        AudioClip[] clips = Resources.LoadAll<AudioClip>(SoundPath);

        foreach (AudioClip clip in clips)
        {
            // Keys are asset names, which is what Sounder.Play takes; two clips with the same name
            // make Add throw.
            Audio.Add(clip.name, clip);
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("GoldCurrent", GoldCurrent);
        PlayerPrefs.SetInt("GoldTotal", GoldTotal);
        PlayerPrefs.SetInt("PlayerLevel", PlayerLevel);
        PlayerPrefs.SetInt("HigestLevel", HigestLevel);
        PlayerPrefs.SetInt("TutorialCompleted", TutorialCompleted ? 1 : 0);
        PlayerPrefs.SetInt("ChildCount", ally_info.ChildCount);
        PlayerPrefs.SetInt("AllyCount", ally_info.AllyCount);
        PlayerPrefs.SetInt("HealthLevel", StatLevels[StatType.health]);
        PlayerPrefs.SetInt("EnergyLevel", StatLevels[StatType.energy]);
        PlayerPrefs.SetInt("HungerLevel", StatLevels[StatType.hunger]);
        PlayerPrefs.SetInt("WaterLevel", StatLevels[StatType.water]);
        PlayerPrefs.Save();
    }

    public static void Load()
    {
        // GoldCurrent alone marks that a save exists; without it, defaults are set and stored.
        if (PlayerPrefs.HasKey("GoldCurrent") == false)
        {
            LoadDefault();
            return;
        }
        GoldCurrent = PlayerPrefs.GetInt("GoldCurrent");
        GoldTotal = PlayerPrefs.GetInt("GoldTotal");
        PlayerLevel = PlayerPrefs.GetInt("PlayerLevel");
        HigestLevel = PlayerPrefs.GetInt("HigestLevel");
        TutorialCompleted = (PlayerPrefs.GetInt("TutorialCompleted") == 1);
        // Calls Init rather than the property setters, so restoring the counts does not trigger
        // Save partway through loading.
        ally_info.Init(PlayerPrefs.GetInt("AllyCount", 0), PlayerPrefs.GetInt("ChildCount", 0));
        StatLevels[StatType.health] = PlayerPrefs.GetInt("HealthLevel");
        StatLevels[StatType.energy] = PlayerPrefs.GetInt("EnergyLevel");
        StatLevels[StatType.hunger] = PlayerPrefs.GetInt("HungerLevel");
        StatLevels[StatType.water] = PlayerPrefs.GetInt("WaterLevel");
    }

    public static void LoadDefault()
    {
        GoldCurrent = 0;
        GoldTotal = 0;
        PlayerLevel = 1;
        HigestLevel = 1;
        TutorialCompleted = false;
        ally_info.Init(0, 0);
        StatLevels[StatType.health] = 1;
        StatLevels[StatType.energy] = 1;
        StatLevels[StatType.hunger] = 1;
        StatLevels[StatType.water] = 1;
        Save();
    }
}

/// <summary>
/// Ally and child counts, plus the player levels that unlock each extra slot.
/// </summary>
public class AllyInfo
{
    private int ally_count;
    private int child_count;

    public readonly int[] levels_to_ally = new int[]{ 5, 15, 25, 35 };
    public readonly int[] levels_to_child = new int[] { 10, 20, 30 };

    public AllyInfo() { }

    /// <summary>
    /// Sets both counts without saving; Load and LoadDefault use it.
    /// </summary>
    public void Init(int ally_count, int child_count)
    {
        this.ally_count = ally_count;
        this.child_count = child_count;
    }

    public int AllyCount
    {
        get { return ally_count; }
        set
        {
            ally_count = value;
            StaticData.Save();
        }
    }

    public int ChildCount
    {
        get { return child_count; }
        set
        {
            child_count = value;
            StaticData.Save();

        }
    }

    public int ChildCapacity
    {
        get
        {
            // Counts thresholds at or below PlayerLevel. At level 12, 10 passes and 20 does not,
            // so capacity is 1; from level 30 it is 3.
            for (int i = 0; i < levels_to_child.Length; ++i)
            {
                if (levels_to_child[i] > StaticData.PlayerLevel)
                {
                  return i;
                }
            }
            return levels_to_child.Length;
        }
    }

    public int AllyCapacity
    {
        get
        {
            for (int i = 0; i < levels_to_ally.Length; ++i)
            {
                if (levels_to_ally[i] > StaticData.PlayerLevel)
                {
                    return i;
                }
            }
            return levels_to_ally.Length;
        }
    }
    public bool ChildAllowed { get { return (child_count < ChildCapacity); } }
    public bool AllyAllowed { get { return (ally_count < AllyCapacity); } }

    /// <summary>
    /// Returns the threshold at index AllyCapacity, which is the first level above PlayerLevel; at
    /// level 16 that is 25. A threshold above PlayerLevel has to exist.
    /// </summary>
    public int NextAllyLevel { get { return levels_to_ally[AllyCapacity]; } }
    public int NextChildLevel { get { return levels_to_child[ChildCapacity]; } }
}
