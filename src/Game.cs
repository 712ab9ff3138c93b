/*
 * Game moves play between the home screen, a running mission and the mission-finish screen by
 * setting GameStatus and calling each subsystem in turn. Start initialises the emitters and
 * scenery and then goes home. NewGame, Replay and NextMission all go through PlayGame, which
 * resets the current game data before the subsystems start a new game. MissionFinish is called
 * from GameData once the cube goal is passed, and it stages its follow-up steps on timers.
 */
using UnityEngine;
using UnityEngine.UI;
using PelveVia;
using PelveVia.UI;
using PelveVia.Director;
using GC_Utility;



public class Game : GC_Game
{
	static Game m_Instance;

	public static Game Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = GameObject.Find("_Game").GetComponent<Game>();
			}

			return m_Instance;
		}
	}

	void Start()
    {
        GameStatus.Status = GameStatusArgs.Home;

			UI_Main.OpenUI();

			if(GC.GameSetting.Setting.backgroundMusic)
			{
				var s = GC.Director.Sound.AddSound("Loop", GC_SoundType.Music);
				s.Loop = true;
				s.FadeIn(0.0005f, 0.2f);
				}

			GC.Trace.Log("Game Init");

			BallEmitter.Instance.Init();
			CubeEmitter.Instance.Init();
			Scenery.Instance.Init();

		BackHome();
		}
		
	public void BackHome()
	{
		GameStatus.Status = GameStatusArgs.Home;

		GameData.Instance.Now.mission = 0;

		CubeEmitter.Instance.BackHome();
		Scenery.Instance.Change();

		Home.Instance.Open();
		UI_Main.Instance.BackHome();

		GC.Director.Cam.SetTarget(Home.Instance.T);

		GC.UI.FormCloseByTag("UI Mission Finish");
	}

	/// <summary>
	/// ミッションをスタートする
	/// </summary>
	void PlayGame(int missionId)
	{
			GC.UI.FormCloseByTag("UI Mission Finish");

			GameStatus.Status = GameStatusArgs.Gaming;

			// This clears the current game data. It is rebuilt on the next access with
			// unlockMissionId, and ballNum is computed from that value before mission is
			// overwritten below.
			GameData.Instance.NewGame();

			GameData.Instance.Now.mission = missionId;

			Home.Instance.NewGame();
			BallEmitter.Instance.NewGame();
			Scenery.Instance.NewGame();
			CubeEmitter.Instance.NewGame();

		UI_Main.Instance.NewGame();

		EveryPlayController.Instance.StartRecording();

			if(missionId == 1)
			GC.UI.Open("UI Course", "");

		GC.UI.RemoveAllWeiget();
		}

	public void NewGame(string sceneryId)
	{
		GameStatus.Status = GameStatusArgs.Gaming;

			int id = Scenery.Instance.CheckLevelBySceneryId(sceneryId);

		PlayGame(id);
	}

	public void Replay()
	{
		int level = GameData.Instance.Now.mission;

		PlayGame(level);
	}

	public void NextMission()
	{
		int level = GameData.Instance.Now.mission + 1;

		PlayGame(level);
	}

	/// <summary>
	/// ミッション完了する
	/// </summary>
	public void MissionFinish()
	{
		GameStatus.Status = GameStatusArgs.Mission_Finish;

		BallEmitter.Instance.MissionFinish();

		// Invoke finds these methods by name, so renaming either one requires changing the strings
		// too. The cubes react after 2 seconds and the finish UI opens after 3.
		Invoke("MissionFinish_CubeDo", 2);
		Invoke("MissionFinish_OpenUI", 3);

		if(GC.Player.IsAccountExist)
		{
			GC.Player.SubmitScore(GC.Config.ranking[0], GameData.Instance.Mission.GetTotalScore());
			}
		else
		{
			GC.Player.GuestLogin();
		}
	}

	void MissionFinish_CubeDo()
	{
		CubeEmitter.Instance.MissionFinish();
	}

	void MissionFinish_OpenUI()
	{
		UI_Main.Instance.MissionFinish();
		GC.UI.Open("UI Mission Finish", "");
	}
}
