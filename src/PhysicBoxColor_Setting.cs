/*
 * Keeps one entry per box color: the color, a title, an info text and a UI tint. These entries sit
 * on a fixed scene object. On first access, Instance finds that object and fills each entry's
 * title and info from PhysicColor.txt. GetLi then finds an entry by its color.
 */
using UnityEngine;

using UnityEngine.UI;

 

public class PhysicBoxColor_Setting : GC_GameEntity

{

    [SerializeField]

    Li[] m_Lis;

 

    static PhysicBoxColor_Setting m_Instance = null;

    public static PhysicBoxColor_Setting Instance

    {

        get

        {

            if (m_Instance == null)

            {

                m_Instance = GameObject.Find("_Game/Cube Emitter/Color Setting").GetComponent<PhysicBoxColor_Setting>();

 

                string[] str = Global.LoadTxt("PhysicColor.txt").Split('\n');

 

                for (int len = m_Instance.Lis.Length, j = 0; j < len; j++)

                {

                    m_Instance.Lis[j].title = str[j * 2];

                    m_Instance.Lis[j].info = str[j * 2 + 1];

                }

            }

 

            return m_Instance;

        }

    }

 

 

    public Li[] Lis

    {

        get

        {

            return m_Lis;

        }

    }

 

    /// <summary>
    /// Linear search that returns the first entry whose color matches, or null when none does.
    /// </summary>
    public Li GetLi(PhysicBoxColor c)

    {

        Li li = null;

        for (int len = m_Lis.Length, j = 0; j < len; j++)

        {

            if (c == m_Lis[j].color)

            {

                li = m_Lis[j];

                break;

            }

        }

 

        return li;

    }

 

 

    [System.Serializable]

    public class Li

    {

        public PhysicBoxColor color;

 

        public string title = "";

        public string info = "";

        public Color colorUI = Color.white;

    }

}
