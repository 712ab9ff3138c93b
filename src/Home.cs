/*
 * Home runs the home screen. Open shows it and builds a logo from the Home scenery's cubes. It
 * then either starts the guide after 2 seconds or opens the mission menu. While the cube container
 * holds three children or fewer, OnGameUpdate counts down and then rebuilds the logo. On the first
 * such rebuild with the guide active, it also opens the menu and advances the guide.
 */
using UnityEngine;
using PelveVia;
using GC_Utility;

public class Home : GC_GameEntity
{
	public static Home Instance { get; private set; }

	public override void Awake()
	{
			base.Awake();

		Instance = this;
		}

	int m_Count = 120;

	public Mission3DMenu menu3D;

	void AddLogo()
	{
		if(GC.GameSetting.Setting.soundEffect)
		GC.Director.Sound.Play("Enter Game", PelveVia.Director.GC_SoundType.Sound, 0.5f);

			m_Count = 200;

			var sa = Scenery.Instance.GetConfig("Home");

			int len = sa.physicCube.Length;

			if (m_Cube == null)
				m_Cube = new Cube[len];

			// If three or more cubes remain when the logo is rebuilt, new pieces are red instead
			// of random colors. Pieces 6 and 2 are always red and green.
			bool isRed = false;

			if(CubeEmitter.Instance.cubeContainer.childCount >= 3)
			{
				isRed = true;
				}

			for (int i = 0; i < len; i++)
			{
				bool isAdd = true;

				// Pieces still present by name are not recreated, so a rebuild fills in only the
				// broken ones.
				if(CubeEmitter.Instance.cubeContainer.Find("Home Logo " + i) != null)
				{
					isAdd = false;
					}

				if(isAdd)
				{
				var sbx = sa.GetCubeByIndex(i);

				sbx.PhysicData.isGroup = true;
				sbx.PhysicData.isChainReaction = true;

				if(isRed)
				{
					sbx.PhysicData.color = PhysicBoxColor.Red;
					sbx.PhysicData.isRndColor = false;
				}
				else
				{
				sbx.PhysicData.isRndColor = true;
				}

				if(i == 6)
				{
					sbx.PhysicData.isRndColor = false;
					sbx.PhysicData.color = PhysicBoxColor.Red;
				}
				else if(i == 2)
				{
					sbx.PhysicData.isRndColor = false;
					sbx.PhysicData.color = PhysicBoxColor.Green;
				}

				sbx.PhysicData.type = PhysicBoxType.Dummy;

				sbx.T.SetParent(CubeEmitter.Instance.cubeContainer, false);

				sbx.T.localScale = new Vector3(10, 10, 10);

				sbx.name = "Home Logo " + i;
				m_Cube[i] = sbx;

				// Each piece's configured position is magnified 5 times, raised by 60 and placed
				// 220 units past the home's z.
				Vector3 pos = sbx.T.localPosition;
				pos *= 5;
				pos.y += 60;
				pos.z = 220 + T.position.z;
				sbx.T.localPosition = pos;
				}
			}
	}

	public void NewGame()
	{
			menu3D.Close();
		G.SetActive(false);
		}

	Cube[] m_Cube;
	public void Open()
	{
		G.SetActive(true);
		AddLogo();

		if(GameData.Instance.Mission.IsActiveGuide)
			Invoke("OpenGuide", 2);
		else
			menu3D.Open();
		}
    
    void OpenGuide()
    {
        UI_Main.Instance.uiHome.guide.Open();
    
        if(GC.GameSetting.Setting.soundEffect)
            GC.Director.Sound.Play("Tips", PelveVia.Director.GC_SoundType.Sound, 0.5f);
    }

	bool m_BreakLogoShowGuide;

	public override void OnGameUpdate()
	{
		if(CubeEmitter.Instance.cubeContainer.childCount <= 3)
		{
			m_Count --;

			if(m_Count <= 0)
			{
					//チュート待ち
					if(GameData.Instance.Mission.IsActiveGuide && ! m_BreakLogoShowGuide)
				{
						m_BreakLogoShowGuide = true;

						menu3D.Open();

						UI_Main.Instance.uiHome.guide.Next();

						if(GC.GameSetting.Setting.soundEffect)
							GC.Director.Sound.Play("Tips", PelveVia.Director.GC_SoundType.Sound, 0.5f);
										}

					AddLogo();
			}
		}
		}
}
