using System.Collections.Generic;
using UnityEngine;

namespace PelveVia.UI
{
    /// <summary>
    /// Sprites by atlas and name; the project has no atlas art, so each is a blank sprite.
    /// </summary>
    public static class GC_Atlas
    {
        static Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        public static Sprite GetSprite(string atlas, string name)
        {
            string key = atlas + "/" + name;
            Sprite s;
            if (!m_Sprites.TryGetValue(key, out s) || s == null)
            {
                s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
                s.name = name;
                m_Sprites[key] = s;
            }
            return s;
        }
    }
}
