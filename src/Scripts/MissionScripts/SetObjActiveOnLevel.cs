/*
 * Switches which per-mission child object is active according to StaticData.MissionLevel. It also
 * answers questions about that active mission object: which NPC carries a task key, how large its
 * zone is, and where its target lies. Editor commands create numbered mission children, sort them
 * by the number in their names and fill setActiveObj in that order, so array index and mission
 * number line up. Lookups index the arrays directly by MissionLevel.
 */
using UnityEngine;
using System.Linq;

public class SetObjActiveOnLevel : MonoBehaviour {

    public GameObject[] setActiveObj;
    public GameObject[] setInactiveObj;

    void Awake() {
        Init();
    }

    public void Init() {
        // Every mission object is hidden first, so only the current one ends up active.
        foreach(var go in setActiveObj) {
            if(go) go.SetActive(false);
        }
        if(setActiveObj.Length>0 && setActiveObj[StaticData.MissionLevel] != null) {
            setActiveObj[StaticData.MissionLevel].SetActive(true);
        }
        if (setInactiveObj.Length > 0 && setInactiveObj[StaticData.MissionLevel]!=null)
        {
            setInactiveObj[StaticData.MissionLevel].SetActive(false);
        }
    }

    public Transform FindInMissiongOjectsNPCWithKey(string key)
    {
        Transform NPC = null;
        var mOject = setActiveObj[(StaticData.MissionLevel)].transform;
        if (mOject)
        {
            Debug.Log( mOject + " mOject");
            // Dancing NPCs are searched first; NPCBehaviour objects are considered only when the
            // mission has none.
            var npcArr = mOject.GetComponentsInChildren<NPCDance>().Select(x => x.transform).ToList();
            if (npcArr.Count == 0)
            {
                  npcArr = mOject.GetComponentsInChildren<NPCBehaviour>().Select(b => b.transform).ToList();

            }
            Debug.LogFormat("npcArr" + mOject, new object[0]);
            Debug.LogFormat("npcArr   = {0}", new object[] { npcArr.Count });
            foreach (var npc in npcArr)
            {
                var b = npc.GetComponent<NPCBehaviour>();
                var d = npc.GetComponent<NPCDance>();
                // A matching NPCDance key wins; otherwise the NPC's task_keys are checked. The
                // method returns null when nothing matches.
                if (d!=null && d.Key ==key)
                {
                    NPC = npc.transform;
                    break;
                }
                Debug.LogFormat("b = " + b, new object[0]);
                Debug.LogFormat("key = {0}", b.task_keys);
                if (b.task_keys.ToList().Contains(key))
                {
                    NPC = npc.transform;
                    break;
                }
            }
        }

        return NPC;
    }




    private bool FindWhitKey(string key)
    {
        foreach (var dance in setActiveObj[StaticData.MissionLevel].GetComponentsInChildren<NPCDance>())
        {
            if (dance.Key == key)
            {
                Debug.Log("Whale");
                return true;
            }
        }
        return false;
    }

    public float GetRadius()
    {
        var mTransform = setActiveObj[StaticData.MissionLevel].transform;
        var col = mTransform.GetComponentInChildren<CapsuleCollider>();
        if (col)
        {
            // Capsule height is scaled by the collider's local x scale, so height 4 at scale 2
            // gives 8.
            var size = col.height * col.transform.localScale.x;
            if (FindWhitKey("Whale"))
            {
                var missionobjCount = 0;
                var missionobj = setActiveObj[(StaticData.MissionLevel)].GetComponentsInChildren<NPCDance>();
                if(missionobj!=null)
                {
                    missionobjCount = missionobj.Length;
                }
                // A lone Whale dancer uses half the scaled height (4 in the example); several
                // dancers use the unscaled capsule radius. Without a collider the result is 5.
                if(missionobjCount == 1)
                {
                    return size / 2;
                }
                return col.radius;
            }
            return size;
        }
        return 5;
    }

    [ContextMenu("DestroyOldMission")]
    void DestroyOldMission()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(transform.GetChild(i).gameObject);
    }


    [ContextMenu("InitSetActiveObj")]
    public void InitSetActiveObj()
    {

        Sort();
        setActiveObj = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
            setActiveObj[i] = transform.GetChild(i).gameObject;

    }

    [ContextMenu("InstatuateSetActiveObj")]
    public void InstatuateSetActiveObj()
    {
        DestroyOldMission();
        // Builds 41 empty children named " (0)" to " (40)", whose numbers Sort later reads.
        var lastNumber = 41;
        setActiveObj = new GameObject[lastNumber];
        for (int i = 0; i < lastNumber; i++)
        {
            var go = new GameObject();
            go.name = string.Format(" ({0})", i);
            go.transform.SetParent(gameObject.transform);
            setActiveObj[i] = go;
        }
    }




    void DestroyObjByName(GameObject go, params string[] Names)
    {
        foreach (var name in Names)
        {
            // Transform.Find takes a child name or path and does not search deeper; names that are
            // not found are skipped.
            var finItem = go.transform.Find(name);
            if (finItem)
            {
                DestroyImmediate(finItem.gameObject);
            }

        }
    }




    [ContextMenu("Sort")]
    public void Sort()
    {
        var dic = new System.Collections.Generic.Dictionary<int, Transform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            // The first run of digits in the name is the mission number. A name without digits
            // makes int.Parse throw, and a repeated number makes Add throw.
            string ts = System.Text.RegularExpressions.Regex.Match(child.name, @"[0-9]+").Value;
            int id = int.Parse(ts);
            dic.Add(id, child);
        }
        // Moving children to the front from the highest number to the lowest leaves them ordered
        // 0, 1, 2. For (2), (0), (1) the moves give (2), then (1)(2), then (0)(1)(2). The numbers
        // must be exactly 0 to childCount-1.
        for (int i = transform.childCount - 1; i >= 0; i--)
            dic[i].SetAsFirstSibling();
    }

    public Transform GetPointTarget(int Mission)
    {
        var gos = GameObject.FindGameObjectsWithTag("Mother");
        Debug.Log(gos.Length);
        // Picks the Mother-tagged object whose name contains "(Mission)", or null if there is
        // none.
        var p = gos.FirstOrDefault(x => x.name.Contains("(" + Mission + ")"))?.transform;
        Debug.Log(p);
        // The new name still starts with the mission number, so Sort keeps working.
        setActiveObj[Mission].name = string.Format(" ({0}) {1}", Mission,"Bring");
        return p;
    }

    public void TeleportFollowNPC()
    {
        var animal = setActiveObj[(StaticData.MissionLevel)].GetComponentInChildren<FollwingAnimals>().transform;
        Vector3 offset = Vector3.zero;

        Task Current_task =MainConroller.Instance.task_controller.Current_task;
        // Places the animal along world +z at twice the current task radius from the player;
        // radius 3 puts it 6 units away. It is then turned to face the player.
        offset.z = 2  * Current_task.radius;
        
        animal.position =   PlayerController.Instance.transform.position + offset;
        animal.LookAt(PlayerController.Instance.transform.position);
    }



}
