/*
 * Makes an object trail the player. A coroutine checks the distance once per second and toggles
 * walking. Each physics step turns the object toward the player about the Y axis, and it steps
 * forward only while it is out of range.
 */
using UnityEngine;
using System.Collections;

public class FollwingAnimals : MonoBehaviour {

    public float move_speed;
    /// <summary>
    /// Squared distance, so the check needs no square root; 9*9 = 81 means a range of 9 units.
    /// </summary>
    public float Sqr_Range = 9 * 9;
    public float rotation_speed = 5f;
    public bool out_of_range_;
    public Animator anim;
    Transform player;
    Quaternion target_rotation;

    /// <summary>
    /// Setting through this property keeps the Walk animator flag in step, while writing
    /// out_of_range_ directly skips the animator.
    /// </summary>
    public bool out_of_range
    {
        set
        {
            out_of_range_ = value;
            anim.SetBool("Walk", out_of_range_);
        }
        get
        {
            return out_of_range_;
        }
    }

    void Start()
    {
        player = MainConroller.Instance.player.transform;
        StartCoroutine(cr_CheckRange());
        move_speed = MainConroller.Instance.player.base_speed;
    }

    IEnumerator cr_CheckRange()
    {
        WaitForSeconds wfs = new WaitForSeconds(1);
        while (true)
        {
            yield return wfs;
            out_of_range = Vector3.SqrMagnitude(
                player.position - transform.position) > Sqr_Range;
        }

    }

    void FixedUpdate()
    {
        target_rotation = Quaternion.LookRotation(player.position - transform.position);
        target_rotation = Quaternion.Euler(0, target_rotation.eulerAngles.y, 0);
        transform.rotation = Quaternion.Slerp(transform.rotation, target_rotation, Time.fixedDeltaTime * rotation_speed);
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        if (out_of_range)
        {
            transform.Translate(0, 0, move_speed * Time.fixedDeltaTime);
        }
    }
}
