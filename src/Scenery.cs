/*
 * Drives the background and the floating scenery objects for the current mission. Configs are
 * indexed by mission number, and index 0 is used on the home screen. Init hides the Config child
 * and calls Change. Change swaps the background through SceneryBg, then either fills an empty
 * container with top and bottom objects up to the config limits, or tells every existing object to
 * LevelUp. Each object that levels up flashes out and then calls AddSceneryObj for its own
 * position, so the object count stays the same.
 */
using UnityEngine;

public class Scenery : GC_GameEntity
{
	public Transform container;

	public SceneryConfig[] configs;

    public SceneryBg sceneryBg;

    static Scenery m_Instance = null;
	/// <summary>
	/// On first access, finds the component at a fixed scene path and caches it.
	/// </summary>
	public static Scenery Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = GameObject.Find("_Game/Ball Emitter/Scenery").GetComponent<Scenery>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Counts the objects added since Change last reset it.
	/// </summary>
	int sceneryObjSum = 0;

    public void Init()

    {

        GC.Trace.Log("Scenery Init");

        T.Find("Config").gameObject.SetActive(false);

        Change();
    }

    /// <summary>
    /// Returns the first config with a matching id, or null.
    /// </summary>
    public SceneryConfig GetConfig(string sceneryId)

    {
        SceneryConfig cc = null;

        for (int len = configs.Length, j = 0; j < len; j++)
        {
            if (configs[j].sceneryId == sceneryId)
            {
                cc = configs[j];
                break;
            }
        }

        return cc;
    }

    /// <summary>
    /// Picks configs[mission], which needs mission &lt; configs.Length. The home status overrides
    /// this and always uses configs[0].
    /// </summary>
    public SceneryConfig ActiveConfig
    {
        get
        {
            SceneryConfig c = configs[GameData.Instance.Now.mission];
            if (GameStatus.Status == GameStatusArgs.Home)
            {
                c = configs[0];
            }

            return c;
        }
    }

    /// <summary>
    /// Returns the index of the matching config. It falls back to 1 when no id matches, while a
    /// match at index 0 returns 0.
    /// </summary>
    public int CheckLevelBySceneryId(string sid)

    {
        int level = 1;
        for (int i = 0; i < configs.Length; i++)
        {
            if (sid == configs[i].sceneryId)
            {
                level = i;
                break;
            }
        }

        return level;
    }

    public bool isObj = true;



    public void NewGame()

    {
        // Walks back from the previous mission to the nearest earlier config that has a
        // background. For mission 3, where only config 1 has one, it shows config 1's background.
        // Change then applies the current config's background if it has one.
        for (int i = GameData.Instance.Now.mission - 1; i >= 0; i--)
        {
            if (configs[i].bg != null)
            {
                sceneryBg.ChangeBg(configs[i].bg);
                break;
            }
           
        }

        Change();
    }

    public void Change()
    {
        if (ActiveConfig.bg != null)
        {
            sceneryBg.ChangeBg(ActiveConfig.bg);
        }

        // Once the platform check returns 2, isObj is cleared and never set back in this code, so
        // every later Change skips the objects.
        if (GC_Utility.ClientSystem.Platform() == 2)
        {
            isObj = false;
        }

        if(!isObj)
        {
            return;
        }

        sceneryObjSum = 0;

        if (container.childCount == 0)
        {
            for (int i = 0; i < ActiveConfig.objTopLimit; i++)
            {
                AddSceneryObj(SceneryObjPosType.Top);
            }

            for (int i = 0; i < ActiveConfig.objDownLimit; i++)
            {
                AddSceneryObj(SceneryObjPosType.Down);
            }
        } else
        {
            for (int len = container.childCount, j = 0; j < len; j++)
            {
                container.GetChild(j).GetComponent<SceneryObj>().LevelUp();
            }
        }
    }

    public void AddSceneryObj(SceneryObjPosType pos = SceneryObjPosType.Top)
    {
        int cfgLevel = 1;

        if(GameStatus.Status == GameStatusArgs.Home)
        {
            cfgLevel = 0;
        }
        
        // The source config is chosen from 1 (or 0 at home) up to the current mission, assuming
        // GetRndInt's upper bound is exclusive as its use with array lengths elsewhere implies.
        // The material always comes from the active config.
        SceneryObj o = configs[Global.GetRndInt(cfgLevel, GameData.Instance.Now.mission+1)].GetRndSceneryObjByPos(pos);

        if (pos == SceneryObjPosType.Top)
        {
            o.ShareMaterial = ActiveConfig.objTop;
        } else
        {
            o.ShareMaterial = ActiveConfig.objDown;
        }

        o.T.SetParent(container, false);
        // Parks the object below view until its delayed Reset places it.
        o.T.localPosition = new Vector3(0, -100, 0);

        sceneryObjSum++;
    }
}

[System.Serializable]
public class SceneryObjGroup
{
    public SceneryObj[] obj;
    public string tag = "";
}
