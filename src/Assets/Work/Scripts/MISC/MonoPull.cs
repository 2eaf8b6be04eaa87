/*
 * A GameObject pool keyed by the names of this object's children. Each child is a group: its first
 * child is the template, and its other children are ready-made items. Init must run first, because
 * it sets the static Instance and builds the lists. Pop hands out an item not marked active or
 * clones the template, and Return deactivates the item again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class MonoPull : MonoBehaviour {

    public static MonoPull Instance;

    Dictionary<string, List<PullNode>> pools;
    Dictionary<string, GameObject> templates;

    public void Init()
    {
        Instance = this;
        pools = new Dictionary<string, List<PullNode>>();
        templates = new Dictionary<string, GameObject>();
        // Each group needs at least one child, and two groups with the same name make Add throw.
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform tmpT = transform.GetChild(i);
            pools.Add(tmpT.name, new List<PullNode>());
            // The template is kept out of the pool list, so Pop never hands it out.
            templates.Add(tmpT.name, tmpT.GetChild(0).gameObject);
            for (int j = 1; j < tmpT.childCount; j++)
            {
                pools[tmpT.name].Add(new PullNode()
                {
                    obj = tmpT.GetChild(j).gameObject
                });
            }
        }
    }

    public GameObject Pop(string key)
    {
        // Availability comes from the node's active flag, not from the GameObject's own active
        // state.
        PullNode data = pools[key].Find(x => !x.active);
        if (data == null)
            data = Extend(key);
        data.active = true;
        data.obj.SetActive(true);
        return data.obj;
    }

    public void Return(GameObject obj, string key)
    {
        // The key must exist and obj must be in that group's list.
        PullNode data = pools[key].Find(x => x.obj == obj);
        data.active = false;
        data.obj.SetActive(false);
    }

    public void Return(GameObject obj)
    {
        // Searches every group and throws if obj belongs to none of them.
        string key = pools.First(x => x.Value.Find(y => y.obj == obj) != null).Key;
        Return(obj, key);
    }

    PullNode Extend(string key)
    {
        GameObject obj = Instantiate(templates[key]);
        // Puts clones under the template's group parent, next to the pre-made items.
        obj.transform.SetParent(templates[key].transform.parent);
        PullNode item = new PullNode() { obj = obj };
        pools[key].Add(item);
        return item;
    }

    private class PullNode
    {
        public GameObject obj;
        public bool active = false;
    }
}
