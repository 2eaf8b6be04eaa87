/*
 * Makes a water source vanish for a while after use by hiding its mesh and collider and removing
 * its "water" tag. Both come back, with the tag, after `time` seconds of scaled game time.
 */
using UnityEngine;
using System.Collections;
public class water_barrel : MonoBehaviour {

    public bool global_water;
    public int time = 30;
    public bool enable = true;
    public void Use() {
        enable = false;
        StartCoroutine("wait");
    }

    IEnumerator wait() {
        MeshRenderer mesh = GetComponent<MeshRenderer>();
        Collider col = GetComponent<Collider>();
        mesh.enabled = false;
        col.enabled = false;
        tag = "Untagged";
        yield return new WaitForSeconds(time);
        mesh.enabled = true;
        col.enabled = true;
        tag = "water";
    }
}
