/*
 * Filters trigger contacts so only colliders tagged Enemy reach the base searcher's enter and exit
 * handling.
 */
using UnityEngine;

public class EnemiesInterractibleSercher : InterractableSercher
{
    protected override void OnTriggerEnter(Collider trigger)
    {
        if (trigger.tag == "Enemy")
            base.OnTriggerEnter(trigger);
    }

    protected override void OnTriggerExit(Collider trigger)
    {
        if (trigger.tag == "Enemy")
            base.OnTriggerExit(trigger);
    }
}
