/*
 * Moves the player each frame from the input axes and the fly slider, drains and refills stats,
 * and shows the lose screen when health runs out. Searchers add and remove nearby foods and
 * enemies through the callbacks set in Init; Action then acts on the nearest enemy, else the
 * nearest food, else nearby water. PlayerStats keeps float current values clamped between 0 and
 * integer maxima taken from StaticData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public Camera camera;
    public float base_speed = 5f;
    public float fly_height = 30f;
    public float damage = 10f;
    public float drink_range = 3f;
    public float stat_speed = 0.5f;
    public float energy_speed = 5f;
    public Slider fly_slider;
    public Indicator[] indicators;
    public InterractableSercher food_searcher;
    public EnemiesInterractibleSercher enemies_searcher;
    public PlayerStats Stats;

    List<IInterractable> foods = new List<IInterractable>();
    List<IInterractable> enemies = new List<IInterractable>();

    public Vector3 position
    {
        get
        {
            return transform.position;
        }
    }

    public void Init()
    {
        Instance = this;
        Stats = new PlayerStats();
        // Init must run before Update or Action, since it creates Stats and connects the searchers
        // to the lists.
        food_searcher.Init(x => foods.Add(x), x => foods.Remove(x));
        enemies_searcher.Init(x => enemies.Add(x), x => enemies.Remove(x));
    }

    public void StatIncreased(StatType type)
    {
        Stats.SetMaxValue(type, StaticData.GetStatValue(type));
    }

    void Update()
    {
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        Vector3 pos = position + move * base_speed * Time.deltaTime;
        // Height comes only from the slider: a value of 0.5 with fly_height 30 gives y = 15.
        pos.y = fly_slider.value * fly_height;
        transform.position = pos;

        // Energy drains at energy_speed while moving and refills at the same rate while still; the
        // clamp in Stats keeps it between 0 and its maximum.
        Stats.Add(StatType.energy, (move.sqrMagnitude > 0 ? -energy_speed : energy_speed) * Time.deltaTime);
        Stats.Add(StatType.hunger, -stat_speed * Time.deltaTime);
        Stats.Add(StatType.water, -stat_speed * Time.deltaTime);
        // The indexer truncates to int, so hunger at 0.9 already reads 0 and health starts
        // draining.
        if (Stats[StatType.hunger] == 0 || Stats[StatType.water] == 0)
            Stats.Add(StatType.health, -stat_speed * Time.deltaTime);

        for (int i = 0; i < indicators.Length; i++)
        {
            // The float cast makes the fill a fraction, for example 30 of 100 gives 0.3. A fill
            // below 0.25 sets Panic.
            indicators[i].Value = (float)Stats[(StatType)i] / Stats.GetMaxValue((StatType)i);
            indicators[i].Panic = indicators[i].Value < 0.25f;
        }

        GameObject lose_screen = MainConroller.Instance.lose_screen;
        // Checking activeSelf shows the lose screen and pauses only once, not every frame while
        // health stays 0.
        if (Stats[StatType.health] == 0 && !lose_screen.activeSelf)
        {
            lose_screen.SetActive(true);
            MainConroller.Instance.Pause();
        }
    }

    public void Action()
    {
        NPCBehaviour enemy = (NPCBehaviour)Nearest(enemies, InterractableType.Enemy);
        Food food = (Food)Nearest(foods, InterractableType.Food);
        if (enemy)
            Hit(enemy);
        else if (food)
            Eat(food);
        else
            Drink();
    }

    MonoBehaviour Nearest(List<IInterractable> list, InterractableType type)
    {
        // Sorts by squared distance to the player; an empty list gives null, which the callers
        // treat as nothing found.
        return list.Where(x => x.interractale_type == type).Select(x => x.GetMB())
            .OrderBy(x => Vector3.SqrMagnitude(x.transform.position - position)).FirstOrDefault();
    }

    void Hit(NPCBehaviour enemy)
    {
        foreach (string key in enemy.task_keys)
            MainConroller.Instance.task_controller.IsBit(key);
        enemy.Hit(damage);
    }

    void Eat(Food food)
    {
        food.Eated();
        foreach (StatValuePair pair in food.values)
            Stats.Add(pair.type, pair.value);
        // Eatable NPCs stop here, so task progress and deactivation apply only to plain food
        // items.
        if (food.GetComponent<NPCBehaviour>())
            return;
        MainConroller.Instance.task_controller.ItemEated(food);
        food.gameObject.SetActive(false);
    }

    void Drink()
    {
        foreach (GameObject water in GameObject.FindGameObjectsWithTag("water"))
        {
            // Squared distances are compared, so a drink_range of 3 means within 9 squared units.
            if (Vector3.SqrMagnitude(water.transform.position - position) > drink_range * drink_range)
                continue;
            // Adding the full maximum always refills water, because the clamp caps it.
            Stats.Add(StatType.water, Stats.GetMaxValue(StatType.water));
            water_barrel barrel = water.GetComponent<water_barrel>();
            if (!barrel.global_water)
                barrel.Use();
            // Only the first water source in range is used per action.
            return;
        }
    }
}

public class PlayerStats
{
    Dictionary<StatType, float> current = new Dictionary<StatType, float>();
    Dictionary<StatType, int> max = new Dictionary<StatType, int>();

    public PlayerStats()
    {
        // Only stats listed in StaticData.StatLevels get entries; reading any other stat throws
        // KeyNotFoundException.
        foreach (StatType type in StaticData.StatLevels.Keys)
        {
            max[type] = StaticData.GetStatValue(type);
            current[type] = max[type];
        }
    }

    public int this[StatType type]
    {
        get
        {
            return (int)current[type];
        }
    }

    public int GetMaxValue(StatType type)
    {
        return max[type];
    }

    public void SetMaxValue(StatType type, int value)
    {
        // Raising or lowering the maximum leaves the current value as it is until the next
        // SetCurrentValue clamps it.
        max[type] = value;
    }

    public void SetCurrentValue(StatType type, float value)
    {
        current[type] = Mathf.Clamp(value, 0, max[type]);
    }

    public void Add(StatType type, float value)
    {
        SetCurrentValue(type, current[type] + value);
    }
}
