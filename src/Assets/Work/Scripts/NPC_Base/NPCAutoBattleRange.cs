/*
 * Once per second, switches the linked NPC to battle state while the player is within range and
 * back to simple state otherwise.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NPCBehaviour))]
public class NPCAutoBattleRange : MonoBehaviour {

    /// <summary>
    /// Squared distance, so a 10-unit range is entered as 100.
    /// </summary>
    public float agrro_range_sqr;
    
    NPCBehaviour linked_npc;
    PlayerController player;

    IEnumerator Start()
    {
        WaitForSeconds wfs = new WaitForSeconds(1);
        linked_npc = GetComponent<NPCBehaviour>();
        player = PlayerController.Instance;
        while (true)
        {
            yield return wfs;
            if(Vector3.SqrMagnitude(player.position - transform.position) < agrro_range_sqr)
            {
                linked_npc.ToBattleState();
            }
            else
            {
                linked_npc.ToSimpleState();
            }
        }
    }

}
