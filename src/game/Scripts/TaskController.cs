/*
 * Tracks the active mission, counts progress toward it and raises OnComplete when it is done.
 * SetTask copies a template from tasks, shows its text and places a trigger zone with a guiding
 * arrow on the target. Bot death and eat events (hooked in Init), ItemEated, IsBit and trigger
 * entry decrement the copy's key counts. Progress turns those counts into the progress bar and
 * fires completion at zero. Editor context-menu helpers fill tasks and rewards from a text asset.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;

public class TaskController : MonoBehaviour {

	/// <summary>
	/// Raised by Progress when every count reaches zero, by entering the zone on Reach or Bring
	/// tasks, and directly by CompleteMission.
	/// </summary>
	public event System.Action OnComplete;
	public void CompleteMission(){
		OnComplete();
	}
	
	/// <summary>
	/// A working copy whose counts are decremented, so the template in tasks keeps its original
	/// numbers.
	/// </summary>
	public Task current_task;
	public System.Collections.Generic.List<Task> tasks;

	public PopupInfo popup;
    public MissionBox task_box;
	public Transform arrow;

	public MissionPoints MP;
    public UnityEngine.UI.InputField lvlFiled;

    public TextAsset TaskText;

    public Transform WaterPoint;

	public SetObjActiveOnLevel SOAL;
	
	private Vector3 tmpVect3;

    public TextAsset Mission;
	
	public int mission = 16;
	
	/// <summary>
	/// Only the first key of a Bite task is matched; on a match that key's count drops by one and
	/// progress is refreshed.
	/// </summary>
	public bool IsBit(string key){
		bool find = current_task.action_req == TaskAction.Bite && key == current_task.task_keys_values[0].task_key;
		if(find){
            Task.TaskKeyValuePair val = current_task.task_keys_values.Find(x => x.task_key == key);
            val.value--;
            Progress();
        }
		return find;
	}

	/// <summary>
	/// Call once per controller, since each call adds another handler to the same bot events. The
	/// handlers read current_task at event time, so a task must be set before any bot dies or is
	/// eaten.
	/// </summary>
	public void Init(){
		BotController.Instance.OnDeath += (obj) =>{
			if(current_task.action_req == TaskAction.Kill || current_task.action_req == TaskAction.Save) {
                // The dead bot counts if any of its keys is also a key of the current task; only
                // the first shared key is decremented.
                string[] result = current_task.task_keys_values.Select(x => x.task_key).Intersect(obj.task_keys).ToArray();

                Task.TaskKeyValuePair findedKeyValPair = result.Length == 0 ? null :  current_task.task_keys_values.First(x => x.task_key == result[0]);
                                                               
				if(findedKeyValPair != null && findedKeyValPair.value > 0) {
					if(current_task.ZoneReq || !current_task.ZoneReq){
						Debug.Log(findedKeyValPair.value);
                        findedKeyValPair.value--;
						Progress();
						// Once this key's count is spent, the target point is left as it is.
						if(findedKeyValPair.value == 0) return;
						if(current_task.action_req == TaskAction.Kill){
							// If more remain, the marker moves to another spawned NPC with the
							// same key, which is kept from being destroyed while it is the target.
							NPCBehaviour monster = MainConroller.Instance.spawn_controller.FindWithKey(findedKeyValPair.task_key);
							if(monster) {
								this.Current_task.point = monster.transform;
								monster.dontDestroy = true;
							}
						}else
						if(current_task.action_req == TaskAction.Save){
							Transform monster = MainConroller.Instance.task_controller.SOAL.FindInMissiongOjectsNPCWithKey(findedKeyValPair.task_key);
							if(monster) {
								this.Current_task.point = monster.transform;
							}
						}
					}
				}
			}
		};

		// Same counting for eaten bots, but the eaten one loses its dontDestroy flag before the
		// next target of that key is pinned.
		BotController.Instance.OnEated += (obj) =>{
			if(current_task.action_req == TaskAction.Eat) {
				Task.TaskKeyValuePair findedKeyValPair = current_task.task_keys_values.FirstOrDefault( x => obj.task_keys.Contains(x.task_key));
				if(findedKeyValPair != null && findedKeyValPair.value > 0) {
					if(current_task.ZoneReq || !current_task.ZoneReq){
						
						NPCBehaviour bot_behaviour = obj.GetComponent<NPCBehaviour>();
						if(bot_behaviour) {
							bot_behaviour.dontDestroy = false;
						}
						
						findedKeyValPair.value--;
						Progress();
						if(findedKeyValPair.value == 0) return;
						
						NPCBehaviour bot = MainConroller.Instance.spawn_controller.FindWithKey(findedKeyValPair.task_key);
						if(bot){
							this.Current_task.point = bot.transform;
							bot.dontDestroy = true;
						}
					}
				}
			}
		};
		
		SOAL = FindObjectOfType<SetObjActiveOnLevel>();
	}
	
 	/// <summary>
 	/// For zone tasks, the item only counts while the player is inside the zone (correct_zone).
 	/// </summary>
 	public void ItemEated(Food obj){
        Debug.Log("ItemEated " + name);
		if(current_task.action_req == TaskAction.Eat) {
			Task.TaskKeyValuePair findedKeyValPair = current_task.task_keys_values.FirstOrDefault( x => obj.task_keys.Contains(x.task_key));
			if(findedKeyValPair != null && findedKeyValPair.value > 0) {
                Debug.Log(current_task.ZoneReq && correct_zone || !current_task.ZoneReq);
				if(current_task.ZoneReq && correct_zone || !current_task.ZoneReq) {
					findedKeyValPair.value--;
					Progress();
				}
			}
		}
	}

	/// <summary>
	/// Starting total of all counts, kept as the baseline for the progress bar.
	/// </summary>
	int total_req;

	/// <summary>
	/// ID indexes tasks. ID 0 only shows its text, with no progress, zone or target. Setting a task
	/// with no counts that is not Reach or Bring completes it immediately through Progress.
	/// </summary>
	public void SetTask(int ID){
		current_task = tasks[ID].Copy();
		
		total_req = current_task.TotalReq;
		
        task_box.SetText(current_task.description);
		popup.Show(current_task.description);

		if(ID == 0) return;
		
		if(current_task.action_req == TaskAction.Reach || current_task.action_req == TaskAction.Bring)
			task_box.HideProgress();
		else
			Progress();
			
		if(current_task.point != null)
			current_task.point.gameObject.SetActive(true);
		
		Task.TaskKeyValuePair findedKVP = null;
		
		if(Current_task.task_keys_values.Count != 0){
			findedKVP = Current_task.task_keys_values[0];
		}
		
		// The target point and zone radius come from the first key. Eat and Kill use a spawned NPC
		// and its interact trigger radius. Save uses a mission object with radius 5, and Bring
		// uses radius 20.
		if(findedKVP != null){
			if(current_task.action_req == TaskAction.Eat || current_task.action_req == TaskAction.Kill){
				NPCBehaviour monster = null;
				// For ID 3 no spawned NPC is looked up, so point and radius stay as copied from
				// the template.
				if(ID != 3)
					monster = MainConroller.Instance.spawn_controller.FindWithKey(findedKVP.task_key);
				if(monster) {
					this.Current_task.point = monster.transform;
					this.Current_task.radius = monster.InteractableTrigger.radius;
					monster.dontDestroy = true;
				}
			}
			
			if(current_task.action_req == TaskAction.Save){
				Transform monster = MainConroller.Instance.task_controller.SOAL.FindInMissiongOjectsNPCWithKey(findedKVP.task_key);
				if(monster) {
					this.Current_task.point = monster.transform;
					this.Current_task.radius = 5;
				}
			}
			
			if(current_task.action_req == TaskAction.Reach)
				if(ID == 2) {
					this.Current_task.radius = 10;
				}

			if(current_task.action_req == TaskAction.Bring){
				this.current_task.radius = 20;
			}
			
			// A Bite task spawns its own target bot and points at it.
			if(current_task.action_req == TaskAction.Bite)
				this.Current_task.point = BotController.Instance.Spawn(findedKVP.task_key).transform;	
		}
		if(current_task.action_req == TaskAction.Reach)
        if(ID == 2) {
            this.Current_task.radius = 10;
        }
		// A zone exists only with a point and a positive radius. The controller's own sphere
		// trigger is resized and moved there, then kept on the target once per second.
		if(current_task.ZoneReq) {
			GetComponent<SphereCollider>().radius = current_task.radius;
			transform.position = current_task.point.position;
			StartCoroutine("cr_FollowDestination");
			arrow.gameObject.SetActive(true);
		}
        popup.Show(current_task.description);
	}

	public Task Current_task{
		get{
			return this.current_task;
		}
	}
		
	/// <summary>
	/// Follows a moving target once a second and shows the arrow only while the player is outside
	/// the zone. A destroyed target is skipped, leaving the zone at its last position.
	/// </summary>
	IEnumerator cr_FollowDestination(){
		WaitForSeconds wfs = new WaitForSeconds(1);
		while(true){
			yield return wfs;
			if(current_task.point == null) continue;
			transform.position = current_task.point.transform.position;
			arrow.gameObject.SetActive(current_task.ZoneReq && !correct_zone);
		}
	}
	
	void Update(){
		if(!current_task.ZoneReq) return;
		// Aims the arrow at the zone, then adds 90 degrees to its x rotation.
		arrow.LookAt(transform);
		tmpVect3 = arrow.eulerAngles;
		tmpVect3.x += 90;
		arrow.eulerAngles = tmpVect3;
	}

	/// <summary>
	/// True while a "Player"-tagged collider is inside this trigger.
	/// </summary>
	private bool correct_zone;
	
	void OnTriggerEnter(Collider trigger){
		if(trigger.tag == "Player") {
			correct_zone = true;
			if(current_task.action_req == TaskAction.Reach){
				// Reach completes on entry only when no counts remain, while Bring completes on
				// any entry.
				if(current_task.TotalReq > 0 ) return;
				if(OnComplete != null) OnComplete();
			} else if(current_task.action_req == TaskAction.Bring){
				if(OnComplete != null) OnComplete();
			}
		}
	}
	
	void OnTriggerExit(Collider trigger){
		if(trigger.tag == "Player") {
			correct_zone = false;
		}
	}
	
	/// <summary>
	/// Example: counts totalling 3 at SetTask, with one kill left 2, gives a bar of 1 of 3; at 0 of
	/// 3 left the task completes.
	/// </summary>
	public void Progress(){
        int val  = current_task.TotalReq;
        task_box.SetProgress(total_req - val, total_req);

        if (val == 0 && OnComplete != null) OnComplete();
    }
	
	void OnDrawGizmos(){
		if(current_task != null) {
			Gizmos.color = new Color(255, 0, 0, 0.1f);
			Gizmos.DrawSphere(transform.position, current_task.radius);
		}
	}

#region Additional

    [ContextMenu("SetMission")]
    public void SetMission() {
        SetTask(mission);
    }

    [ContextMenu("SetReward")]
    public void SetReward() {
        int i = 0;
        foreach (Task task in tasks) {
            if (i == 0) { task.reward = 0; } else if (i <= 5) { task.reward = 100 + tasks[i - 1].reward; } else { task.reward = 50 + tasks[i - 1].reward; }
            i++;
        }
    }

    [ContextMenu("ParseMissions")]
    public void ParseMissions() {
        if (Mission == null) return;
        string s = Mission.text;
        string[] strs = s.Split('\n');
        tasks = new System.Collections.Generic.List<Task>();
        tasks.Add(new Task("[0] Survive!", TaskAction.Kill, null, null));
        int i = 1;
        foreach (string str in strs) {
            if (string.IsNullOrEmpty(str)) continue;
            string[] cells = str.Split(',');
            string desc = string.Format("[{0}] {1} {2} {3} {4}", i, cells[0], cells[1], cells[2], cells[3]);
            string act_str = cells[0];
            Debug.Log(act_str);
            // A name that is not a TaskAction member makes Enum.Parse throw and stops the parse.
            TaskAction action = (TaskAction)System.Enum.Parse(typeof(TaskAction), act_str);
            // Only the digits are kept, so stray characters such as a trailing carriage return do
            // not affect the point lookup.
            string parsed_target_point = Regex.Match(cells[3], @"[0-9]+").Value;
            Transform target_point = MP[parsed_target_point];
            string parsed_target_text = Regex.Match(cells[1], @"[A-Z,a-z]+").Value;
            if(parsed_target_text != string.Empty) { parsed_target_text.Remove(0, 2); }
            string targetAmount = Regex.Match(cells[2], @"[0-9]+").Value;
            int targetCount = 0;
            if (!int.TryParse(targetAmount, out targetCount)) {
            }
            Task.TaskKeyValuePair taskKVP = null;
            // A missing or zero amount leaves the task without any key, so its TotalReq is 0.
            if (targetCount != 0) { taskKVP = new Task.TaskKeyValuePair(parsed_target_text, targetCount); }
            Task t = new Task(desc, action, target_point, taskKVP);
            tasks.Add(t);
            i++;
        }
    }

    [ContextMenu("ParseDescriptions")]
    public void ParseDescriptions() {
        if (Mission == null) return;
        string text = Mission.text;
        System.Collections.Generic.List<string> descriptions = text.Split('\n').ToList();
        foreach (string description in descriptions) {
            int index = descriptions.IndexOf(description);
            tasks[index].description = description;
        }
    }

    /// <summary>
    /// Chooses an action from keywords in the description, checked in this order, falling back to
    /// Eat when none match.
    /// </summary>
    private TaskAction GetTaskActionInDescription(string description) {
        TaskAction taskAction = TaskAction.Eat;

        if (description.Contains("Съешь")
        ||  description.Contains("Выпей")) {
            taskAction = TaskAction.Eat;
        } else
        if (description.Contains("Найди")) {
            taskAction = TaskAction.Reach;
        } else
        if (description.Contains("Убей")) {
            taskAction = TaskAction.Kill;
        } else
        if (description.Contains("Спаси")) {
            taskAction = TaskAction.Save;
        } else
        if (description.Contains("Доведи")) {
            taskAction = TaskAction.Bring;
        } else
        if (description.Contains("Ударь")) {
            taskAction = TaskAction.Bite;
        }


        return taskAction;
    }
#endregion
}





/// <summary>
/// Mission template: the action, the keyed counts to reach, and an optional point and radius
/// defining the target zone.
/// </summary>
[System.Serializable]
public class Task{
    public string description;
    public TaskAction action_req;
    public System.Collections.Generic.List<TaskKeyValuePair> task_keys_values;
    public Transform point;
    public float radius;
    public string shortDescription;

    public int reward;
    public bool anywhere;
    public bool DrinkWater;

    public Task(){
        this.task_keys_values = new System.Collections.Generic.List<TaskKeyValuePair>();
        this.action_req = TaskAction.Eat;
        this.radius = 0;
        this.point = null;
        this.description = string.Empty;
        this.reward = 0;
    }
    
    /// <summary>
    /// Radius stays 0 here, so ZoneReq is false until SetTask or the inspector gives one.
    /// </summary>
    public Task(string newDescription, TaskAction newAction_req, Transform newPoint, TaskKeyValuePair TaskKVP){
        this.description = newDescription;
        this.action_req = newAction_req;
        this.point = newPoint;
        if(task_keys_values == null) task_keys_values = new System.Collections.Generic.List<TaskKeyValuePair>();
        if(TaskKVP != null) {
            task_keys_values.Add(TaskKVP);
        }
    }

    /// <summary>
    /// A point alone is not enough; a radius of 0 means no zone, no arrow and no zone check in
    /// ItemEated.
    /// </summary>
    public bool ZoneReq{
        get{
            return point != null && radius > 0;
        }
    }

    /// <summary>
    /// One target key and how many of it are still required.
    /// </summary>
    [System.Serializable]
    public class TaskKeyValuePair{
        public string task_key;
        public int value;

        public TaskKeyValuePair(){
            this.task_key = string.Empty;
            this.value = 0;
        }
				
        public TaskKeyValuePair(TaskKeyValuePair other){
            this.task_key = other.task_key;
            this.value = other.value;
        }

        public TaskKeyValuePair(string Tkey, int Tvalue){
            this.task_key = Tkey;
            this.value = Tvalue;
        }

        public static TaskKeyValuePair Copy(string key, int value){
            return new TaskKeyValuePair(){ task_key = key, value = value };
        }
    }

    /// <summary>
    /// Copies every key pair, so progress on the copy leaves the template unchanged; the point
    /// Transform is shared. Literal "\n" sequences in the description become real line breaks.
    /// </summary>
    public Task Copy(){
		return new Task{
			task_keys_values = new System.Collections.Generic.List<TaskKeyValuePair>(this.task_keys_values.Select(x => new TaskKeyValuePair(x))),
			action_req = this.action_req,
			radius = this.radius,
			point = this.point,
			description = this.description.Replace("\\n", "\n"),
			shortDescription = this.shortDescription,
			reward = this.reward,
            anywhere = this.anywhere,
            DrinkWater = this.DrinkWater
            };
    }

    /// <summary>
    /// Remaining requirement across all keys; no list counts as 0.
    /// </summary>
    public int TotalReq{
        get{
            return task_keys_values == null ? 0 : task_keys_values.Sum(x => x.value);
        }
    }
}
