/*
 * Edible item that, when eaten, shows a floating popup of its health and hunger values and then
 * notifies OnEat subscribers; stats are not applied here.
 */
using UnityEngine;
using System;

public class Food : MonoBehaviour, IInterractable
{
    [HeaderAttribute("Food info")]
    public StatValuePair[] values;
    [SerializeField]
    public InterractableType obj_interractable_type;
    [SerializeField]
    private FoodType type_of_food;
    public string[] task_keys;
    public bool enable_to_eat = true;

    public FoodType TypeOfFood
    {
        get
        {
            return type_of_food;
        }
    }

    public event Action<Food> OnEat;
    /// <summary>
    /// Only the last health entry and the last hunger entry in values count, since later pairs
    /// overwrite earlier ones, and a missing type shows 0. Example: health 5 then health 2 shows
    /// Health +2.
    /// </summary>
    public virtual void Eated()
    {
        int health = 0, food = 0;
        foreach (StatValuePair pair in values)
        {
            if (pair.type == StatType.health)
            {
                health = pair.value;
                continue;
            }
            if (pair.type == StatType.hunger)
            {
                food = pair.value;
                continue;
            }
        }
        InGamePopup tmpPopup = MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup>();
        tmpPopup.Show(transform.position + Vector3.up * 3, Color.white, string.Format("Health +{0} \n Food +{1}", health, food), 1f);
        // Raised after the popup is shown; with no subscribers nothing else happens.
        if (OnEat != null)
            OnEat(this);
    }

    public virtual InterractableType interractale_type
    {
        get
        {
            return obj_interractable_type;
        }
    }

    public MonoBehaviour GetMB()
    {
        return this;
    }
}

[System.Serializable]
public class StatValuePair
{
    public StatType type;
    public int value;
}
