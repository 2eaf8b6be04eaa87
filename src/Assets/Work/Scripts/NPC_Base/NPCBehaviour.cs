/*
 * An enemy the player can fight. In battle state, Update replays the Attack animation every
 * attack_cd seconds, and HitPlayer lowers the player's health by damage only while the player is
 * inside attack_range. Hit lowers the bot's health, shows the fraction left on its bar and reports
 * a death to BotController. If the same object has a Food component, its eat events are passed on
 * to BotController.
 */
using UnityEngine;

public class NPCBehaviour : MonoBehaviour, IInterractable
{
    public int reward = 10;
    public string[] task_keys;
    public bool dontDestroy;
    public float health = 20f;
    public float damage = 2f;
    public float attack_range = 3f;
    public float attack_cd = 1f;
    public HealthIndicator health_bar;
    public Animator anim;

    float current_health;
    float attack_timer;
    bool battle;

    public SphereCollider InteractableTrigger
    {
        get
        {
            return GetComponent<SphereCollider>();
        }
    }

    public InterractableType interractale_type
    {
        get
        {
            return InterractableType.Enemy;
        }
    }

    public MonoBehaviour GetMB()
    {
        return this;
    }

    void Awake()
    {
        current_health = health;
        health_bar.Init();
        Food food = GetComponent<Food>();
        if (food)
            food.OnEat += x => BotController.Instance.Eated(x);
    }

    public void ToBattleState()
    {
        if (battle)
            return;
        battle = true;
        health_bar.Show();
    }

    public void ToSimpleState()
    {
        if (!battle)
            return;
        battle = false;
        health_bar.Hide();
    }

    void Update()
    {
        if (!battle)
            return;
        // attack_timer starts at zero, so the first battle frame attacks at once.
        attack_timer -= Time.deltaTime;
        if (attack_timer > 0)
            return;
        attack_timer = attack_cd;
        anim.Play("Attack");
    }

    public void HitPlayer()
    {
        PlayerController player = PlayerController.Instance;
        // Squared distances avoid a square root; with range 3 the player must be nearer than 3
        // units (squared 9).
        if (Vector3.SqrMagnitude(player.position - transform.position) < attack_range * attack_range)
            player.Stats.Add(StatType.health, -damage);
    }

    public void Hit(float value)
    {
        current_health -= value;
        if (current_health <= 0)
        {
            // Health refills before the death is reported, so a reused bot starts full. With
            // health 20, Hit(10) sets the bar to 0.5, and a kill leaves it at 1.
            current_health = health;
            BotController.Instance.Died(this);
        }
        health_bar.value = current_health / health;
    }
}
