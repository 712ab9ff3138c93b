using System;
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

namespace Play
{
    /// <summary>
    /// Small helpers that lay out scene objects and prefabs with blank placeholder art.
    /// Build a root with Root(), fill it, set the fields, then Activate() it so Awake sees a
    /// finished hierarchy, as when the engine loads a scene or instantiates a prefab.
    /// </summary>
    public static class Build
    {
        /// <summary>An inactive root object; Activate it once it is filled.</summary>
        public static GameObject Root(string name, bool isUi = false)
        {
            GameObject go = isUi ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.SetActive(false);
            return go;
        }

        public static GameObject Activate(GameObject root)
        {
            root.SetActive(true);
            return root;
        }

        /// <summary>A prefab asset: kept out of the scene, copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject root)
        {
            EngineHost.MakeAsset(root);
            root.SetActive(true);
            return root;
        }

        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static GameObject Ui(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            Text t = Ui(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Image Img(string name, Transform parent)
        {
            return Ui(name, parent).AddComponent<Image>();
        }

        /// <summary>A button: an image with a GC_UIButton and a "Text" label child.</summary>
        public static GC_UIButton Button(string name, Transform parent, string title = "")
        {
            GameObject go = Ui(name, parent, typeof(Image));
            Label("Text", go.transform, title);
            return go.AddComponent<GC_UIButton>();
        }

        /// <summary>A box with a collider and a renderer, as the cube and star prefabs are.</summary>
        public static GameObject Box(string name, Transform parent, float size = 1)
        {
            GameObject go = Node(name, parent, typeof(MeshRenderer), typeof(BoxCollider));
            go.GetComponent<BoxCollider>().size = new Vector3(size, size, size);
            return go;
        }
    }
}
