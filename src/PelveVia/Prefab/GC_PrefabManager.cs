using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.Prefab
{
    /// <summary>
    /// The prefabs set in the inspector, handed out as new instances by name.
    /// </summary>
    public class GC_PrefabManager : GC_BaseManager
    {
        public List<GameObject> prefabs = new List<GameObject>();

        public override void GC_Init()
        {
            GC.Trace.Log("Prefab: " + prefabs.Count + " prefabs");
        }

        /// <summary>
        /// A new instance of the prefab named name, or named its last "/" part; null when missing.
        /// </summary>
        public GameObject Get(string name)
        {
            string shortName = name.Substring(name.LastIndexOf('/') + 1);
            foreach (GameObject p in prefabs)
            {
                if (p != null && (p.name == name || p.name == shortName))
                {
                    GameObject go = Instantiate(p);
                    go.name = p.name;
                    return go;
                }
            }
            Debug.LogError("Prefab not found: " + name);
            return null;
        }
    }
}
