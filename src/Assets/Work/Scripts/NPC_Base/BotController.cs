/*
 * Tracks NPC deaths and eatings, then raises the matching event for listeners. Instance is set
 * only by Init, so Init must run before other scripts use it. Spawn and Remove go through
 * MonoPull: pooled copies go back to their pool, while scene-placed bots are only deactivated.
 */
using UnityEngine;
using System;
using System.Linq;

public class BotController : MonoBehaviour
{
    public static BotController Instance;

    public float spawn_distance = 5f;

    public event Action<NPCBehaviour> OnDeath;
    public event Action<Food> OnEated;

    public void Init()
    {
        Instance = this;
    }

    public NPCBehaviour FindWithKey(string key)
    {
        return FindObjectsOfType<NPCBehaviour>().FirstOrDefault(x => x.task_keys.Contains(key));
    }

    public NPCBehaviour Spawn(string key)
    {
        GameObject bot = MonoPull.Instance.Pop(key);
        bot.transform.position = PlayerController.Instance.position + Vector3.forward * spawn_distance;
        return bot.GetComponent<NPCBehaviour>();
    }

    public void Died(NPCBehaviour bot)
    {
        Remove(bot);
        if (OnDeath != null)
            OnDeath(bot);
    }

    public void Eated(Food food)
    {
        // Remove reads the eaten food's NPCBehaviour without a null check, so Eated expects the
        // food to be a bot.
        Remove(food.GetComponent<NPCBehaviour>());
        if (OnEated != null)
            OnEated(food);
    }

    void Remove(NPCBehaviour bot)
    {
        // Bots marked dontDestroy stay active and in place, but the events still fire.
        if (bot.dontDestroy)
            return;
        Transform pool = bot.transform.parent;
        // A pooled copy's parent is its key node, whose parent is MonoPull; anything else, such as
        // mission cats, is just deactivated.
        if (pool != null && pool.parent == MonoPull.Instance.transform)
            MonoPull.Instance.Return(bot.gameObject);
        else
            bot.gameObject.SetActive(false);
    }
}
