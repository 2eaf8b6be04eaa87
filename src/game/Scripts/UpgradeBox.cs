/*
 * Draws the upgrade panel and sells stat levels for gold. Awake maps four stat types to their UI
 * rows and shows the panel. Show writes the gold amount into both texts, each row's level fraction
 * and price, and the crit icon. IncreaseStat spends gold, raises one level, tells the player,
 * saves and redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UpgradeBox : MonoBehaviour {
    public UpgradeItem health;
    public UpgradeItem energy;
    public UpgradeItem hunger;
    public UpgradeItem water;
    [Space(5)] public Text gold;
    public Text goldGUIText;

    public UnityEngine.UI.Image crit;
    [Space(5)] public Sprite crit_locked;
    public Sprite crit_unlocked;
    
	void Awake () {
        Init();
    }

    private Dictionary<StatType, UpgradeItem> items;
    public void Init(){
        // Show iterates this map, so Init must run before any call to Show.
        items = new Dictionary<StatType, UpgradeItem>();
        items.Add(StatType.health, health);
        items.Add(StatType.energy, energy);
        items.Add(StatType.hunger, hunger);
        items.Add(StatType.water, water);
        Show();
    }

    public void Show() {
        gameObject.SetActive(true);
        gold.text = StaticData.GoldCurrent.ToString();
        goldGUIText.text = StaticData.GoldCurrent.ToString();
        foreach(var pair in items){
            // A stat level of 4 fills its row to 0.4.
            float percentage = StaticData.StatLevels[pair.Key] / 10f;
            pair.Value.SetValue(percentage, StaticData.GetUpgradePrice(pair.Key));
        }
        // The crit icon shows as unlocked from player level 21 on.
        if(StaticData.PlayerLevel >= 21) {
        	crit.sprite = crit_unlocked;
        } else {
        	crit.sprite = crit_locked;
        }
    }
	
	public void IncreaseStat (int s_type) {
        StatType type = (StatType) s_type;
        // Equal gold is enough: with 100 gold and a price of 100, the upgrade goes through and
        // leaves 0, while at 99 nothing changes.
        if(StaticData.GoldCurrent < StaticData.GetUpgradePrice(type)) return;
        StaticData.GoldCurrent -= StaticData.GetUpgradePrice(type);

        StaticData.StatLevels[type]++;
        PlayerController.Instance.StatIncreased(type);

        StaticData.Save();
        Show();
    }
}
