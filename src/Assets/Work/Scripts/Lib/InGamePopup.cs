/*
 * Floating coloured text drawn from the pool's "Popup" group. Show places it and starts a
 * coroutine that turns it toward the camera each frame, moves it up at speed, fades it over the
 * last fade_time seconds, and then returns it to the pool.
 */
using UnityEngine;
using System.Collections;

public class InGamePopup : MonoBehaviour {

    public TextMesh text;
    public float TTL;
    public float speed;
    public float fade_time = 1;
    Color color;
    float special_ttl;

    public void Show(Vector3 point, Color col, string val, float ttl = 0)
    {

        gameObject.SetActive(true);
        transform.position = point;
        text.color = col;
        text.text = val;
        color = col;
        // A ttl of zero means the default TTL is used.
        special_ttl = (ttl == 0) ? TTL : ttl;
        StartCoroutine("cr_Flash");
        text.GetComponent<Renderer>().sortingOrder = 10;
    }

    IEnumerator cr_Flash()
    {
        float t = 0;
        Color col = color;
        while (t < special_ttl)
        {
            yield return null;
            transform.LookAt(PlayerController.Instance.camera.transform);
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y+180, 0);
            t += Time.deltaTime;
            transform.Translate(0, speed * Time.deltaTime, 0);
            // Example: ttl 3 and fade_time 1 keep the text opaque until t = 2, with alpha 0.5 at t
            // = 2.5.
            col.a = (t < special_ttl - fade_time) ? 1 : (special_ttl - t) / fade_time;
            text.color = col;
        }

        MonoPull.Instance.Return(gameObject, "Popup");
    }

}
