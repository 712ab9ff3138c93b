/*
 * Per-scenery settings: cube materials, object counts and size ranges, rotations, and the prefabs
 * for physics cubes and scenery objects. The factory methods clone a random prefab. A cube is
 * cloned from its prefab's "Intact" child and stamped with the prefab's name and this scenery id.
 * GetRndCubeFragment finds the prefab again by that name and clones one of its fragment children.
 */
using UnityEngine;

public class SceneryConfig : GC_GameEntity
{
	public Transform bg;

	public Vector3 initRo = new Vector3(0, 0, 0);

	public string sceneryId = "";

	public Material cubeWhite;
	public Material cubeBlack;
	public Material cubeRed;
	public Material cubeGreen;
	public Material cubePurple;
	public Material cubeYellow;
    public Material cubeGray;

    public Material objTop;
    public Material objDown;

    public int objTopLimit = 10;
    public int objDownLimit = 10;

    public float objMinSize = 10;
    public float objMaxSize = 50;
    public float objSizeX = 5;
    public float objSizeX_Probability = 0.1f;

    public Vector3 rndRo = new Vector3(360,360,360);

	public Transform[] physicCube;

    public SceneryObj[] sceneryObj;

    public Ball fireBall;

    public Cube GetRndCube()

    {

        // GetRndInt(0, Length) is used as an index, so its upper bound is exclusive.
        return GetCubeByIndex(Global.GetRndInt(0, physicCube.Length));
    }

    public Cube GetCubeByIndex(int index)

    {

        Transform t = physicCube[index];

        Transform c = t.Find("Intact");

        // Clones the Intact child at that child's own world pose and adds a Cube component to the
        // clone. prefabName stores the root's name so GetRndCubeFragment can find the same prefab
        // later.
        Cube newObj = Instantiate(c.gameObject, c.position, c.rotation).AddComponent<Cube>();

        newObj.PhysicData.prefabName = t.name;
        newObj.PhysicData.sceneryId = this.sceneryId;

        return newObj;

    }

    public Transform GetRndCubeFragment(Cube c)

    {

        Transform t = null; //创建选中碰撞块的碎片

        for (int i = 0; i < physicCube.Length; i++)
        {
            // Expects the cube's prefabName to match a physicCube name, as it does for cubes made
            // by GetCubeByIndex.
            if (physicCube[i].name == c.PhysicData.prefabName)
            {
                t = physicCube[i];
                break;
            }
        }

        // With an exclusive upper bound this yields 5 to 10, so the lookup is "Fragment5" through
        // "Fragment10".
        int rndFg = Global.GetRndInt(5, 11);

        Transform tt = t.Find("Fragment" + rndFg); //随机抽取这个碰撞物的碎片

        Transform newObj = Instantiate(tt.gameObject, Vector3.zero, default(Quaternion)).transform;

        return newObj;

    }

    public SceneryObj GetRndSceneryObj()

    {
        SceneryObj obj = sceneryObj[Global.GetRndInt(0, sceneryObj.Length)];

        return Instantiate(obj, Vector3.zero, Quaternion.identity);

    }

    public SceneryObj GetRndSceneryObjByPos(SceneryObjPosType pos)

    {
        // Redraws at random until the prefab's type matches pos. This needs at least one prefab of
        // that type to end.
        SceneryObj obj = sceneryObj[Global.GetRndInt(0, sceneryObj.Length)];

        while (obj.type != pos)
        {
            obj = sceneryObj[Global.GetRndInt(0, sceneryObj.Length)];
        }

        // Sets the id before cloning. SceneryObj.Reset uses it to look up initRo and rndRo.
        obj.PhysicData.sceneryId = sceneryId;

        return Instantiate(obj, Vector3.zero, Quaternion.identity);
    }

    public Transform GetRndSceneryObjBody()

    {

        return GetRndSceneryObj().T.Find("Body");

    }
}
