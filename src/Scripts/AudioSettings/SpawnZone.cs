/*
 * When a PlayerController enters this object's trigger, it takes max_objects objects from the
 * shared MonoPull under random keys and places each on ground found below a random point within
 * spawn_radius. When the player leaves, it hands every tracked object back. objects_spawned
 * records what must be returned, so Start must run before any trigger fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnZone : MonoBehaviour
{
    public int max_objects;
    public float respawn_cd;
    public float activate_radius;
    public float spawn_radius;

    public LayerMask layer_mask;
    public string[] allowed_objects_keys;

    private MonoPull pull;
    private List<GameObject> objects_spawned;

    private const float _aux_height = 100f;

    private void Start()
    {
        objects_spawned = new List<GameObject>();
        pull = MonoPull.Instance;
    }

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.GetComponent<PlayerController>() == null) return;

        for (int i = 0; i < max_objects; ++i)
        {
            Spawn();
        }
    }

    private void OnTriggerExit(Collider trigger)
    {
        if (trigger.GetComponent<PlayerController>() == null) return;
        Clear();
    }

    private void Spawn()
    {
        Vector3 rnd_position = GetRndSpawnPosition();
        GameObject new_obj = pull.Pop(GetRndObject());
        new_obj.transform.position = rnd_position;
        objects_spawned.Add(new_obj);
    }

    private void Clear()
    {
        for (int i = 0; i < objects_spawned.Count; ++i)
        {
            pull.Return(objects_spawned[i]);
        }
        objects_spawned.Clear();
    }

    private Vector3 GetRndSpawnPosition()
    {
        // The 2D circle offset maps its y onto world z. The ray then starts _aux_height above the
        // zone and is cast 500 units down against layer_mask.
        Vector3 offset_aux = Random.insideUnitCircle * spawn_radius;
        Vector3 aux_position = new Vector3(offset_aux.x, _aux_height, offset_aux.y) + transform.position;
        RaycastHit hit;
        Ray ray = new Ray(aux_position, -Vector3.up);
        Physics.Raycast(ray, out hit, 500f, layer_mask);
        return hit.point;
    }

    private string GetRndObject()
    {
        // The integer Random.Range excludes its upper bound, so with 3 keys the index is 0, 1 or
        // 2.
        return allowed_objects_keys[Random.Range(0, allowed_objects_keys.Length)];
    }

    [ContextMenu("AttachToGround")]
    public void AttachToGround()
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, -Vector3.up);
        Ray ray2 = new Ray(transform.position, Vector3.up);


        // Snaps to the ground below if it is within 3000 units, otherwise to the ground above,
        // otherwise the position stays unchanged.
        if (Physics.Raycast(ray, out hit, 3000f, layer_mask))    transform.position = hit.point;
        else if (Physics.Raycast(ray2, out hit, 3000f, layer_mask))  transform.position = hit.point;
    }
}
