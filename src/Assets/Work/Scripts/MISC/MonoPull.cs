using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class MonoPull : MonoBehaviour {

    public static MonoPull Instance;

    Dictionary<string, List<PullNode>> hash;
    Dictionary<string, GameObject> aux;

    public void Init()
    {
        Instance = this;
        hash = new Dictionary<string, List<PullNode>>();
        aux = new Dictionary<string, GameObject>();
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform tmpT = transform.GetChild(i);
            hash.Add(tmpT.name, new List<PullNode>());
            aux.Add(tmpT.name, tmpT.GetChild(0).gameObject);
            for (int j = 1; j < tmpT.childCount; j++)
            {
                hash[tmpT.name].Add(new PullNode()
                {
                    obj = tmpT.GetChild(j).gameObject
                });
            }
        }
    }

    public GameObject Pop(string key)
    {
        PullNode data = hash[key].Find(x => !x.active);
        if (data == null)
            data = Extend(key);
        data.active = true;
        data.obj.SetActive(true);
        return data.obj;
    }

    public void Return(GameObject obj, string key)
    {
        PullNode data = hash[key].Find(x => x.obj == obj);
        data.active = false;
        data.obj.SetActive(false);
    }

    public void Return(GameObject obj)
    {
        string key = hash.First(x => x.Value.Find(y => y.obj == obj) != null).Key;
        Return(obj, key);
    }

    PullNode Extend(string key)
    {
        GameObject obj = Instantiate(aux[key]);
        obj.transform.SetParent(aux[key].transform.parent);
        PullNode item = new PullNode() { obj = obj };
        hash[key].Add(item);
        return item;
    }

    private class PullNode
    {
        public GameObject obj;
        public bool active = false;
    }
}
