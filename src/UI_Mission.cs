/*
 * Star display for a mission. Awake hides both the star group and the unlock marker. Setting Star
 * shows the stars and hides the unlock marker. Stars numbered above the value turn translucent
 * black. Values 4, 5 and 6 tint all three stars yellow, purple or red.
 */
using UnityEngine;

using UnityEngine.UI;

using PelveVia.UI;

 

public class UI_Mission : GC_UIWeiget

{

    public Transform missionStar;

    public Transform missionUnlock;

 

    public override void Awake()

    {

        base.Awake();

        

        missionStar.gameObject.SetActive(false);

        missionUnlock.gameObject.SetActive(false);

    }

 

    public int Star

    {

        set

        {

            missionStar.gameObject.SetActive(true);

            missionUnlock.gameObject.SetActive(false);

 

            for (int i = 1; i <= 3; i++)

            {

                var t = missionStar.Find(i + "").GetComponent<Image>();

 

                // For values 1 to 3 the lit stars keep their current color. For example, 2 leaves
                // stars 1 and 2 as they are and dims star 3. Any value of 4 or more passes this
                // check for all three stars, so 5 turns all three purple.
                if (i <= value)

                {

                    if(value == 4)

                    {

                        Color c = PhysicBoxColor_Setting.Instance.GetLi(PhysicBoxColor.Yellow).colorUI;

                        t.color = c;

                    } else if(value == 5)

                    {

                        Color c = PhysicBoxColor_Setting.Instance.GetLi(PhysicBoxColor.Purple).colorUI;

                        t.color = c;

                    } else if (value == 6)

                    {

                        Color c = PhysicBoxColor_Setting.Instance.GetLi(PhysicBoxColor.Red).colorUI;

                        t.color = c;

                    }

                }

                else

                {

                    Color c = Color.black;

                    // Unearned stars are black at 60% opacity.
                    c.a = 0.6f;

                    t.color = c;

                }

            }

        }

    }

}
