/*
 * Fills a statistics popup with the player level, current stats from PlayerController, and icons
 * for the allies and children held. This happens on Start and again on each call to Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticBox : MonoBehaviour
{
    public Text level;
    public Text health;
    public Text energy;
    public Text hunger;
    public Text water;
    public GameObject[] herd;
    public GameObject[] breed;
    public RectTransform herd_parent;
    public Text message_herd;
    public Text message_breed;
    public float herd_width_base = 100f;

    private void Start()
    {
        Show();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        level.text = "Level: " + StaticData.PlayerLevel.ToString();
        health.text = "Health: " + PlayerController.Instance.Stats[StatType.health].ToString();
        energy.text = "Energy: " + PlayerController.Instance.Stats[StatType.energy].ToString();
        hunger.text = "Hunger: " + PlayerController.Instance.Stats[StatType.hunger].ToString();
        water.text = "Water: " + PlayerController.Instance.Stats[StatType.water].ToString();
        
        // Placeholder messages appear only when their group is empty.
        message_herd.gameObject.SetActive(StaticData.ally_info.AllyCount == 0);
        message_breed.gameObject.SetActive(StaticData.ally_info.ChildCount == 0);
        // The herd row width grows with the ally count: 3 allies at base 100 give 300.
        herd_parent.sizeDelta = new Vector2(herd_width_base * StaticData.ally_info.AllyCount, herd_parent.sizeDelta.y);

        // Activates the first AllyCount icons and leaves the rest untouched, so herd and breed
        // need at least as many entries as the counts.
        for (int i = 0; i < StaticData.ally_info.AllyCount; ++i)
        {
            herd[i].SetActive(true);
        }
        for (int i = 0; i < StaticData.ally_info.ChildCount; ++i)
        {
            breed[i].SetActive(true);
        }
    }
}
