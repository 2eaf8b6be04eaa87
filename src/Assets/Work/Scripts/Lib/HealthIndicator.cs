/*
 * Shows a fraction as a world-space bar by scaling the fill sprite along x, turns it to face the
 * player's camera about the vertical axis only, and fades both sprites in or out with coroutines.
 * Init must run before value is read or set, since it caches the fill transform and the starting x
 * scale that value is measured against.
 */
using UnityEngine;
using System.Collections;

public class HealthIndicator : MonoBehaviour
{

    public SpriteRenderer sr_fill;
    public SpriteRenderer sr_back;
    public float anim_time;
    Transform fill_trans;
    float base_x_scale;
    float x_scale;
    bool inited = false;
    /// <summary>
    /// Starts at one, so every value set also forces the fill's y and z local scale to 1.
    /// </summary>
    Vector3 tmp_vect = Vector3.one;

    public void Init()
    {
        if (inited)
            return;
        fill_trans = sr_fill.transform;
        base_x_scale = fill_trans.localScale.x;
        x_scale = base_x_scale;
        inited = true;
    }

    public float value
    {
        get
        {
            return x_scale / base_x_scale;
        }
        set
        {
            // Example: base scale 2 and value 0.25 give an x scale of 0.5, and reading value back
            // returns 0.25.
            x_scale = base_x_scale * value;
            tmp_vect.x = x_scale;
            fill_trans.localScale = tmp_vect;
        }
    }

    public void Update()
    {
        transform.LookAt(PlayerController.Instance.camera.transform);
        // Keeps only the yaw from LookAt, so the bar stays upright while it turns.
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
    }

    public void Show()
    {
        StartCoroutine("cr_Show");
    }

    public void Hide()
    {
        StartCoroutine("cr_Hide");
    }

    IEnumerator cr_Show()
    {
        Color col = Color.white;
        float time = 0;
        while (time < anim_time)
        {
            // Alpha first changes one frame after the call and rises by elapsed time over
            // anim_time.
            yield return null;
            time += Time.deltaTime;
            col.a = (time / anim_time);
            sr_back.color = col;
            sr_fill.color = col;
        }
    }

    IEnumerator cr_Hide()
    {
        Color col = Color.white;
        float time = anim_time;
        while (time > 0)
        {
            yield return null;
            time -= Time.deltaTime;
            col.a = (time / anim_time);
            sr_back.color = col;
            sr_fill.color = col;
        }
    }
}
