/*
 * Shows the win panel and counts the reward up on its money label. Show pauses the game, makes the
 * panel visible, plays the event sound and the "WinScreen" animation, and stores the reward.
 * AE_ShowMoney later starts the count-up, which reads that stored reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class WinScreen : MonoBehaviour {
    
	public GameObject Next;
	public Text money;
	public Animator anim;

	private int reward;
	private float money_anim_time = 1f;
	
	[ContextMenu("Show")]
	public void Show(int reward) {
        MainConroller.Instance.Pause();
        gameObject.SetActive(true);
        Sounder.Instance.Play("event");
        this.reward = reward;
        anim.Play("WinScreen");
        // At mission level 40 the panel offers no Next button.
        if(StaticData.MissionLevel == 40) {
        	Next.SetActive(false);
        }
	}

	public void AE_ShowMoney(){
		StartCoroutine("cr_MoneyTick");
	}

	/// <summary>
	/// Uses unscaled time so the count still advances when the time scale is zero; for a reward of
	/// 200, about 0.5 s in the label reads 100.
	/// </summary>
	IEnumerator cr_MoneyTick(){
		float t = 0;
		int val_at_tick=0;
		
		while (t < money_anim_time){
			float percent = t/money_anim_time;
			val_at_tick = (int)(reward*percent);
			money.text = val_at_tick.ToString();
			t += Time.unscaledDeltaTime;
			yield return null;
		}
		// The loop stops before the fraction reaches 1, so this sets the exact final amount.
		money.text = reward.ToString();
	}
}
