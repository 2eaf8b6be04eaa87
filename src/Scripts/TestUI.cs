/*
 * Public handlers that change game state directly: raise the player level, add 1000 gold, show the
 * win screen with the current task's reward, reset saved data and return to the menu, or refill
 * stats.
 */
using UnityEngine;

public class TestUI : MonoBehaviour {
	public void GetLvl() {
		StaticData.PlayerLevel++;
		StaticData.Save();
	}

    public void GetGold() {
        StaticData.AddGold(1000);
    }

	public void Win() {
		WinScreen winScreen	= MainConroller.Instance.win_screen;
		TaskController taskController	= MainConroller.Instance.task_controller; 
		winScreen.Show(taskController.Current_task.reward);
	}

	public void ClearData() {
		StaticData.LoadDefault();
		MainConroller.Instance.Menu();
	}
	
	public void RefreshPlayer(){
		PlayerController player = PlayerController.Instance;
		// Every stat that has a saved level is set to its current maximum.
		foreach(var key in StaticData.StatLevels.Keys){
			player.Stats.SetCurrentValue(key, player.Stats.GetMaxValue(key));
		}
	}
}
