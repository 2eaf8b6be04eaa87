/*
 * Shows a message, then hides itself after show_time seconds. The countdown uses unscaled time, so
 * it still runs when Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfo : MonoBehaviour
{
    public Text text;
    public float show_time = 3f;
    float time_left;

    public void Show(string message)
    {
        text.text = message;
        time_left = show_time;
        gameObject.SetActive(true);
    }

    void Update()
    {
        time_left -= Time.unscaledDeltaTime;
        if (time_left <= 0)
            gameObject.SetActive(false);
    }
}
