/*
 * Pooled ally and child animals are placed around the player: at start, one per saved count in
 * StaticData.ally_info, and one per successful Add call. Each Add first asks AllyInfo whether
 * another animal is allowed, and otherwise shows the reason in the main popup.
 */
using UnityEngine;

public class AllyController : MonoBehaviour
{
    public void Init()
    {
        for (int i = 0; i < StaticData.ally_info.AllyCount; i++)
            Bring("Ally");
        for (int i = 0; i < StaticData.ally_info.ChildCount; i++)
            Bring("Child");
    }

    void Bring(string key)
    {
        GameObject animal = MonoPull.Instance.Pop(key);
        // The integer Random.Range excludes its maximum, so x is offset by -3 to 3, always 3 units
        // behind the player.
        animal.transform.position = PlayerController.Instance.position + new Vector3(Random.Range(-3, 4), 0, -3);
    }

    public void AddAlly()
    {
        AllyInfo info = StaticData.ally_info;
        if (info.AllyAllowed)
        {
            info.AllyCount++;
            Bring("Ally");
        }
        else
            MainConroller.Instance.popup.Show(info.AllyCapacity == info.levels_to_ally.Length
                ? "The herd is full" : "Reach level " + info.NextAllyLevel + " for a bigger herd");
    }

    public void AddChild()
    {
        AllyInfo info = StaticData.ally_info;
        if (info.ChildAllowed)
        {
            info.ChildCount++;
            Bring("Child");
        }
        else
            MainConroller.Instance.popup.Show(info.ChildCapacity == info.levels_to_child.Length
                ? "No more babies" : "Reach level " + info.NextChildLevel + " for more babies");
    }
}
