/*
 * A UI meter that copies Value into an Image fill amount and drives the Animator's "LOW" bool from
 * Panic.
 */
using UnityEngine;
using UnityEngine.UI;

public class Indicator : MonoBehaviour {

    public Image fill; 
    public Animator anim;

    float value;

    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            fill.fillAmount = value;
            this.value = value;
        }
    }

    bool panic;
    public bool Panic
    {
        get
        {
            return panic;
        }
        set
        {
            // Skips SetBool when the state has not changed.
            if (panic == value)
                return;
            anim.SetBool("LOW", value);
            panic = value;
        }
    }
}
