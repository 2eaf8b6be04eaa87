/*
 * Marks a task's target zone with a sphere trigger and an arrow pointing at it. SetMission picks
 * the position and radius for a mission id. Entering the trigger as the Player sets correct_zone
 * and raises OnZoneReached, and leaving it clears the flag.
 */
using UnityEngine;

public class TaskAuxScript : MonoBehaviour {
    public Transform arrow;
    public bool correct_zone;
    public Transform[] positions;
    public float[] radiuses;
    public string[] special_names;

    public event System.Action OnZoneReached;

    private int ID;
    private Vector3 tmpVect3 = new Vector3();

    public void SetMission(int id)
    {
        ID = id;
        // Radius 0 means the task has no zone, so it counts as reached at once and the arrow is
        // hidden.
        if (radiuses[id] == 0)
        {
            GetComponent<SphereCollider>().enabled = false;
            correct_zone = true;
            arrow.gameObject.SetActive(false);
        }
        else
        {
            GetComponent<SphereCollider>().enabled = true;
            transform.position = positions[id].position;
            GetComponent<SphereCollider>().radius = radiuses[id];
            correct_zone = false;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag != "Player")
            return;
        correct_zone = true;
        if (OnZoneReached != null)
            OnZoneReached();
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag != "Player")
            return;
        correct_zone = false;
    }

    private void Update()
    {
        if (radiuses[ID] == 0)
            return;
        arrow.LookAt(transform);
        tmpVect3 = arrow.eulerAngles;
        // The arrow's yaw follows the zone while its pitch stays fixed at 60 degrees.
        tmpVect3.x = 60;
        arrow.eulerAngles = tmpVect3;
    }

    public void DebugActivateTask(int id)
    {
        print(string.Format("ID: {0}, Position: {1}, Radius: {2}, Special: {3}", id, radiuses[id] == 0 ? "-" : positions[id].position.ToString(), radiuses[id] == 0 ? "-" : radiuses[id].ToString(), special_names[id]));
        // Does not change ID, so Update still uses the radius of the mission last set.
        GetComponent<SphereCollider>().enabled = true;
        transform.position = positions[id].position;
        GetComponent<SphereCollider>().radius = radiuses[id];
        correct_zone = false;
    }
}
