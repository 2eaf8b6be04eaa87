/*
 * Builds the level-select menu. It forces 40 levels, lays buttons into grid blocks of CountInGroup
 * each, sizes the scrolling container to fit, and unlocks buttons from saved progress. Choosing a
 * level or survival shows a loading panel with a timed progress bar while the game scene loads
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

    [ContextMenu("Clear")]
    public void ClearData()
    {
        // Removes every saved PlayerPrefs key, including the tutorial flag.
        PlayerPrefs.DeleteAll();
    }

    [HeaderAttribute("CountLevels = StaticData.Maxlevel")]
    public int CountLevels;
    public int CountInGroup = 15;
    
    [SerializeField]
    private bool openAllLevels;
    
    public Sprite lvl_opened;
    public Sprite lvl_completed;

    public RectTransform Levels;
    
    public RectTransform Scroll;
    public LvlButton PrefabBtn;
    public GridLayoutGroup PrefabBlock;
    public List<LvlButton> lvl_buttons;
    private float Spacing;
    public GameObject Loading;
    public Slider ProgressBar;
    private GridLayoutGroup GLG_Block;

    void Awake()
    {
        StaticData.Init();
        // Overrides whatever CountLevels the inspector holds.
        CountLevels = 40;
        lvl_buttons = new List<LvlButton>();
        GLG_Block = Instantiate(PrefabBlock);
        GLG_Block.transform.SetParent(Levels);
        GLG_Block.transform.localScale = Vector3.one;
        GLG_Block.name = "Block_" + 1;
        Vector2 tmpSize = Levels.GetComponent<RectTransform>().sizeDelta;
        GridLayoutGroup GLG = Levels.GetComponent<GridLayoutGroup>();
        Spacing = GLG.spacing.x;
        GLG.padding.left = (int)Spacing / 2;
        GLG.padding.right = (int)Spacing / 2;
        // Width covers one block per group plus one. With 40 levels and 15 per group, 40/15 + 1 =
        // 3 blocks, each sized as cell width times columns plus spacing.
        tmpSize.x = (GLG_Block.cellSize.x * GLG_Block.constraintCount + Spacing) * (CountLevels / CountInGroup + 1);
        Levels.sizeDelta = tmpSize;
        Vector2 tmpPos = Levels.anchoredPosition;
        tmpPos.x = tmpSize.x/2;
        Scroll.anchoredPosition = tmpPos;
        int BlockCount = 1;
        for (int i = 1; i <= CountLevels; i++)
        {
            LvlButton lvlbtn = Instantiate(PrefabBtn);
            lvlbtn.transform.SetParent(GLG_Block.transform);
            lvlbtn.transform.localScale = Vector3.one;
            lvlbtn.Set(i, LoadLevel);
            // A new block starts after every 15th button, so button 15 stays in block 1 and button
            // 16 begins block 2; 40 levels give blocks 1 to 3.
            if (i % CountInGroup == 0 && i != 0)
            {
                BlockCount++;
                GLG_Block = Instantiate(PrefabBlock);
                GLG_Block.transform.SetParent(Levels);
                GLG_Block.transform.localScale = Vector3.one;
                GLG_Block.name = "Block_"+BlockCount;
            }
            lvl_buttons.Add(lvlbtn);
        }
        OpenLevels();
    }

    public void OpenLevels()
    {
        int Count = 0;
        if (openAllLevels)
            Count = CountLevels;
        else
            Count = StaticData.HigestLevel;
        for (int i = 0; i < Count; i++)
        {
            lvl_buttons[i].btn.interactable = true;
            lvl_buttons[i].GetComponent<Image>().sprite = lvl_completed;
        }
        // Applied after the loop so the current mission's button shows the opened sprite even if
        // the loop also marked it completed.
        lvl_buttons[StaticData.MissionLevel - 1].btn.interactable = true;
        lvl_buttons[StaticData.MissionLevel - 1].GetComponent<Image>().sprite = lvl_opened;

    }

    public void LoadSurvival()
    {
        StaticData.MissionLevel = 0;
        LoadLevel();
    }

    public void LoadLevel()
    {
        Loading.SetActive(true);
        StartCoroutine(cr_Loading());
    }

    IEnumerator cr_Loading()
    {
        AsyncOperation ao = SceneManager.LoadSceneAsync("game");
        float time = 5f;
        float timeCounter = 0;
        // The bar fills on a fixed 5-second counter advanced each frame by fixedDeltaTime, not
        // from the load operation's progress.
        while (timeCounter < time)
        {
            timeCounter += Time.fixedDeltaTime;
            ProgressBar.value = timeCounter / time;
            yield return null;
        }
        ProgressBar.value = 1;
        // Once the bar is full, waits for the load to finish before allowing activation.
        while (!ao.isDone)
            yield return null;
        ao.allowSceneActivation = true;
        yield return null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Quit();
    }

    public void Quit()
    {
        Application.Quit();
    }

}
