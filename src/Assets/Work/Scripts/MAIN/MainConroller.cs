/*
 * Scene root for gameplay. Awake publishes a static Instance, initializes the pool, spawners,
 * player, allies and task controller in order, then wires kill rewards and mission completion.
 * Completion unlocks the next level, pays the reward and saves, while kills pay gold and may
 * announce a level up. Pause, Play and the loaders control Time.timeScale and the on-screen stick.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class MainConroller : MonoBehaviour {
    public static MainConroller Instance;

    public MobileControlRig MCR;
    
    public PlayerController player;
    public MonoPull pull;
    public BotController spawn_controller;
    public TaskController task_controller;
    public AllyController ally_controller;
    public PopupInfo popup;
    public Text gold;
    public GameObject tutorialObj;
    public WinScreen win_screen;
    public GameObject lose_screen;

    void Awake()
    {
        // Assigned before anything else so components that read MainConroller.Instance later, such
        // as FollwingAnimals in Start, find it set.
        Instance = this;
        StaticData.Init();
        pull.Init();
        spawn_controller.Init();
        spawn_controller.OnDeath += RewardForKill;
        player.Init();
        ally_controller.Init();
        task_controller.Init();
        task_controller.SetTask(StaticData.MissionLevel);
        task_controller.OnComplete += () => {

            if (StaticData.MissionLevel == 1 || StaticData.MissionLevel == 3 || StaticData.MissionLevel == 5)
            {
                AppAdvisory.VSRATE.RateUsManager.ShowRateUsMessage();
            }

            // Unlocks a level only when the highest unlocked level was just cleared, capped at 40:
            // clearing 5 with HigestLevel 5 makes it 6, and replaying level 3 changes nothing.
            if (StaticData.MissionLevel == StaticData.HigestLevel && StaticData.MissionLevel < 40)
                StaticData.HigestLevel++;
            win_screen.Show(task_controller.Current_task.reward);
            StaticData.AddGold(task_controller.Current_task.reward);
            StaticData.Save();
            GMHZ_Show.Instance.ShowNow();
        };
        gold.text = StaticData.GoldCurrent.ToString();
        if (PlayerPrefs.GetInt("TutorialCompleted", 0) == 0)
            tutorialObj.GetComponent<TutorialController>().Show();
    }

    void Start()
    {
        // Timer-driven showing is enabled only for mission 0, the survival mode the menu starts.
        GMHZ_Show.Instance.show_on_timer = (StaticData.MissionLevel == 0);
    }

    void RewardForKill(NPCBehaviour sender)
    {
        // The level before the reward is kept so that a level change caused by AddGold can be
        // detected.
        int l = StaticData.PlayerLevel;
        StaticData.AddGold(sender.reward);
        if (StaticData.PlayerLevel > l)
        {
            popup.Show("Level UP!");
            if (StaticData.MissionLevel == 0)
                GMHZ_Show.Instance.ShowNow();

            
        }
        Sounder.Instance.Play("event");
        gold.text = StaticData.GoldCurrent.ToString();
        InGamePopup tmpPopup = pull.Pop("Popup").GetComponent<InGamePopup>();
        tmpPopup.Show(player.transform.position,
            Color.yellow, "+"+sender.reward.ToString());
        // Offset along the player's own axes: 4 up and 8 forward of the player.
        tmpPopup.transform.Translate(0, 4, 8, player.transform);
    }

    public void Pause()
    {
        MCR.Show(false);
        Time.timeScale = 0;
    }

    public void Play(bool showStick = true)
    {
        if(showStick)
            MCR.Show(true);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Each loader calls Play first because Time.timeScale is global and would otherwise stay 0
    /// after a pause, carrying into the next scene.
    /// </summary>
    public void Restart()
    {
        Play(true);
        Application.LoadLevel("game");
    }

    public void Menu()
    {
        Play(true);
        Application.LoadLevel("menu");
    }

    public void NextLevel()
    {
        Play(true);
        StaticData.MissionLevel++;
        StaticData.Save();
        Application.LoadLevel("game");
    }

    [ContextMenu("LoadHigest")]
    public void LoadLast()
    {
        StaticData.MissionLevel = StaticData.HigestLevel;
        Application.LoadLevel("game");
    }
	
}
