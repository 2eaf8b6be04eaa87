/*
 * Mission panel with a task line and a progress line.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionBox : MonoBehaviour {
    public Text task;
    public Text progress;
    
    public void SetText(string text)
    {
        task.text = text;
    }

    public void SetProgress(int now, int req)
    {
        // Example: now 2 and req 5 give "Completed: 2/5".
        progress.text = string.Format("Completed: {0}/{1}", now.ToString(), req.ToString());
    }

    public void HideProgress()
    {
        progress.text = string.Empty;
    }
}
