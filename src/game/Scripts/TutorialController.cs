/*
 * Runs a fixed click-through tutorial over the game UI. Show builds the step list from the message
 * texts and the inspector arrays, then displays the step at the current index. Each OnClick closes
 * that step and advances the index. It then either displays the next step or, after the last one,
 * records completion, saves, hides the tutorial and its window and starts play. A step may lift a
 * real UI element into the tutorial's hierarchy so that the element's own button advances the
 * tutorial while the full-screen clicker is disabled; closing the step puts the element back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TutorialController : MonoBehaviour {

    /// <summary>
    /// Steps pick these texts by index in InitSteps, so inserting or removing an entry shifts the
    /// text each step shows.
    /// </summary>
    private string[] messages = new string[] {
        "Welcome to the Pigeon Simulator, now you are officially a pigeon. Enjoy!",
        "It’s easy to control your pigeon. Use the left joystick to move it left/right or forward/backward.",
        "Use slider to fly. ",
        "Use attack button to attack",
        "You have health indicator, energy and hunger. ",
        "Your pigeon needs to eat, if your hunger indicator is getting low your health will start to decrease. ",
        "Health indicator is very important, if it’s getting low your pigeon feels bad, and will die if indicator will get to zero. ",
        "Energy indicator is indicates how strong your pigeon now. If it gets low your pigeon will be weak and slow. Rest to refill it.",
        "Mind the thirst indicator. You need to find water and drink to refill it. ",
        "For completing missions you will get gold. You can spend gold to upgrade your pigeon.",
        "Tap the pigeon icon to access main menu",
        "Here you can check all of your parameters and your current mission.",
        "You can also check your babies and companions here.",
        "To make companions you must reach 5th level. To make babies you must reach 10th level.",
        "In order to make companion or baby you need to find another pigeon and hit appropriate button.",
        "Here you can also upgrade your pigeon. Earn gold and spend it for upgrades wisely.",
        "Good luck!"
    };

    public UnityEngine.UI.Text message;
    public RectTransform arrow;
    public RectTransform whale_menu;
    public RectTransform upgrages;
    public RectTransform window;
    public Button clicker;
    public RectTransform popup;
    /// <summary>
    /// Each step reads the entry with the same index as its message, up to index 15. This array
    /// therefore needs at least 16 entries and popup_positions at least two, or InitSteps throws.
    /// </summary>
    [Header("pos: x, pos: y, rt: z")] public Vector3[] arrow_values;
    public Vector2[] popup_positions;
    public GameObject[] icons;
    /// <summary>
    /// Index into steps of the step on screen; OnClick raises it, and ShowStep and
    /// ClosePreviousStep both read it.
    /// </summary>
    private int step = 0;

    private List<TutorialStep> steps;

    /// <summary>
    /// Rebuilt on every Show because it reads inspector fields. Steps that hide the arrow leave
    /// arrow_value at zero, and a step that sets no popup_position, like the messages[11] one,
    /// places the popup at anchored (0,0).
    /// </summary>
    private void InitSteps() {
        steps = new List<TutorialStep>();
        
        steps.Add(new TutorialStep(){ message = messages[0], show_arrow = false, });
        steps.Add(new TutorialStep(){ message = messages[1], arrow_value = arrow_values[1], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[2], arrow_value = arrow_values[2], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[3], arrow_value = arrow_values[3], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[4], arrow_value = arrow_values[4], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[6], arrow_value = arrow_values[6], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[7], arrow_value = arrow_values[7], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[8], arrow_value = arrow_values[8], popup_position = popup_positions[0], });
        steps.Add(new TutorialStep(){ message = messages[9], popup_position = popup_positions[1], show_arrow = false, });
        // The menu element itself becomes the click target: ShowStep lifts it above the overlay
        // and hooks its button to OnClick.
        steps.Add(new TutorialStep(){ message = messages[10], arrow_value = arrow_values[10], popup_position = popup_positions[1], refered_object = whale_menu, });
        steps.Add(new TutorialStep(){ message = messages[11], arrow_value = arrow_values[11], });
        steps.Add(new TutorialStep(){ message = messages[12], arrow_value = arrow_values[12], popup_position = popup_positions[1], });
        steps.Add(new TutorialStep(){ message = messages[13], popup_position = popup_positions[1], show_arrow = false, });
        steps.Add(new TutorialStep(){ message = messages[14], popup_position = popup_positions[1], show_arrow = false, });
        steps.Add(new TutorialStep(){ message = messages[15], arrow_value = arrow_values[15], popup_position = popup_positions[1], refered_object = upgrages, });		
        steps.Add(new TutorialStep(){ message = messages[16], popup_position = popup_positions[1], show_arrow = false, });
    }

    public void Show() {
        InitSteps();
        gameObject.SetActive(true);
        ShowStep();
    }

    /// <summary>
    /// Reached from the clicker and, on steps with a referred object, from that object's button.
    /// ClosePreviousStep must run before the increment because it undoes the step at the current
    /// index. With 16 steps, the click on index 15 makes step equal 16, which ends the tutorial.
    /// </summary>
    public void OnClick() {
        ClosePreviousStep();
        step++;
        if(step == steps.Count) {
            StaticData.TutorialCompleted = true;
            StaticData.Save();

            gameObject.SetActive(false);
            window.gameObject.SetActive(false);

            MainConroller.Instance.Play(true);
        } else 
        ShowStep();
    }

    void Update() {
    }

    private Transform previous_parent;
    private int previous_sibling_index;

    private void ShowStep() {
        // The local shadows the index field, so the index is read through this.step.
        TutorialStep step = steps[this.step];
        UnityEngine.Debug.Log(step.arrow_value);

        message.text = step.message;
        popup.anchoredPosition = step.popup_position;
        arrow.gameObject.SetActive(step.show_arrow);
        if(step.show_arrow) {
            // For an arrow_value of (120, -40, 90), the arrow sits at anchored (120, -40), turned
            // 90 degrees about z.
            arrow.anchoredPosition = step.ArrowPosition;
            arrow.eulerAngles = step.ArrowRotation;
        }
        if(step.icons_parent != null) {
            step.icons_parent.SetActive(true);
        }
        // Parent and sibling index are saved so ClosePreviousStep can restore the element's place
        // and draw order. SetParent makes the element the tutorial's last child, drawn over the
        // overlay. The object must carry a Button, and the clicker is disabled so only that button
        // advances the tutorial.
        if(step.refered_object != null) {
            previous_parent = step.refered_object.parent;
            previous_sibling_index = step.refered_object.GetSiblingIndex();
            step.refered_object.SetParent(transform);
            Button btn = step.refered_object.GetComponent<Button>();
            btn.onClick.AddListener(OnClick);

            clicker.enabled = false;
        }
    }

    private void ClosePreviousStep() {
        TutorialStep step = steps[this.step];
        if(step.icons_parent != null) {
            step.icons_parent.SetActive(false);
        }
        if(step.refered_object != null) {
            step.refered_object.SetParent(previous_parent);
            step.refered_object.SetSiblingIndex(previous_sibling_index);
            Button btn = step.refered_object.GetComponent<Button>();
            // Removing the listener stops later presses of the same menu button from advancing the
            // tutorial.
            btn.onClick.RemoveListener(OnClick);

            clicker.enabled = true;
        }
    }





    /// <summary>
    /// Plain data for one step; by default the arrow shows and all positions are zero.
    /// </summary>
    private class TutorialStep {
        public string message = string.Empty;
        public Vector3 arrow_value = new Vector3();
        public Vector2 ArrowPosition { get { return new Vector2(arrow_value.x, arrow_value.y); } }
        public Vector3 ArrowRotation { get { return new Vector3(0, 0, arrow_value.z); } }
        public bool show_arrow = true;
        public RectTransform refered_object;
        public GameObject icons_parent;
        public Vector2 popup_position;
    }
}
