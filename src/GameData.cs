/*
 * GameData is the single store for saved progress and the current game's state. Instance builds it
 * on first use and restores only the Mission part from an encrypted JSON save. Now is rebuilt from
 * Config and the unlocked mission whenever NewGame or NextMission clears it. NowData.Breaked runs
 * for each broken cube and accumulates score. Once the mission's cube goal is passed, it grades
 * the run, updates the records, saves and tells Game the mission is finished.
 */
using GC_Utility;
using System;
using UnityEngine;

[Serializable]
public class GameData
{

    static GameData m_GameData;
    static string m_SaveTag = "GameData";
    public static GameData Instance
    {
        get
        {
            if (m_GameData == null)
            {
                m_GameData = new GameData();

                string value = GC.Save.Load(m_SaveTag);

                // Only a non-empty saved string is decrypted and parsed; otherwise all progress
                // keeps its defaults.
                if (value != "")
                {
                    GameData gd = JsonUtility.FromJson<GameData>(GC_Utility.Aes.De(value, m_SaveTag));
                    m_GameData.Mission = gd.Mission;
                }
            }
            return m_GameData;
        }
    }
    public void Save()
    {
        // The whole object is saved, including Config and Now, although loading copies back only
        // Mission.
        string value = GC_Utility.Aes.En(JsonUtility.ToJson(this), m_SaveTag);
        GC.Save.Save(m_SaveTag, value);
    }

    [Serializable]
    public class GameMission
    {
        public bool IsActiveGuide = true;

        public int unlockMissionId = 1;
        /// <summary>
        /// These arrays are indexed directly by mission number, so mission numbers must stay below
        /// 40.
        /// </summary>
        public int[] missionStar = new int[40];
        public int[] missionHighestCombos = new int[40];
        public float[] missionHighestScore = new float[40];

        public float GetActiveMissionBestScore()
        {
            // Returns whichever is higher: the stored best for the current mission or the score of
            // the run in progress.
            float value = missionHighestScore[GameData.Instance.Now.mission];

            if(value < GameData.Instance.Now.score)
            {
                value = GameData.Instance.Now.score;
            }
            return value;
            
        }

        public float GetActiveMissionBestCombos()
        {
            return missionHighestCombos[GameData.Instance.Now.mission];
        }

        /// <summary>
        /// 全ミッションスコアの合計値を返す
        /// </summary>
        /// <returns></returns>
        public float GetTotalScore()
        {
            float total = 0;

            int len = missionHighestScore.Length;

            for (int i = 0; i < len; i++)
            {
                var val = missionHighestScore[i];

                // The active mission's running score replaces its stored best when it is higher,
                // so the total can be taken before the record is written.
                if(GameData.Instance.Now.mission == i && GameData.Instance.Now.score > missionHighestScore[i])
                {
                    val = GameData.Instance.Now.score;
                }

                total += val;
            }

            return total;
        }

    }

    [Serializable]
    public class GameConfig
    {
        public double ballInitHp = 100;
        public float ballInitFireSpeed = 0.2f;
    }

    [Serializable]
    public class NowData
    {
        public int ballNum = 100;
        public double ballBaseHp = 100;
        public double cubeBaseHp = 100;
        public float fireSpeed = 0.2f;
        public int mission = 1;

        public float score = 0;

        public bool isFinish;
        public bool isMissionWin;
        public bool isNewRecord;
        public int gradeStar;

        public int breakTotal;
        public int breakActiveMission;

        public int colorCombos;

        public int ActiveMissionNeedBreakCube
        {
            get
            {
                // The goal grows by 50 cubes for every two missions, using integer division.
                // Mission 1 needs 200, missions 2 and 3 need 250, and mission 5 needs 300.
                var cube = 200;
                return cube + mission/2 * (cube /4);
            }
        }

        public float ActiveMissionProgress
        {
            get
            {
                // This is the ratio of cubes broken to the goal; for example, 150 of 300 gives
                // 0.5. It can pass 1, because counting continues past the goal.
                return (breakActiveMission ) / ((float)ActiveMissionNeedBreakCube);
            }
        }

        public string ActiveMissionProgressFormat()
        {
            float f = ActiveMissionProgress;
            int i = (int)(f * 100);

            // Produces text like "150/300 <size=18>50%</size>" using rich-text size markup. The
            // percentage is truncated, not rounded.
            return breakActiveMission + "/" + ActiveMissionNeedBreakCube + " <size=18>" + i + "%</size>";
            }

        public int[] breakCubeColor = new int[10];
        public int[] breakCubeColorScore = new int[10];

        public void Breaked(Cube cube)
        {
            breakActiveMission ++;
            breakTotal ++;

            // Ball hit points rise by one for each cube broken since Now was built, starting from
            // 100.
            ballBaseHp = 100 + breakTotal;

            score += cube.PhysicData.score;


            // An enum's hash is its underlying integer value, which serves as the index into the
            // 10-slot color arrays. Colors must therefore map below 10.
            int ty = cube.PhysicData.color.GetHashCode();
            breakCubeColor[ty] ++;

            if(cube.PhysicData.color != PhysicBoxColor.White)
            {
                // Each color's bonus is recomputed from its running count: 10 points per cube for
                // colored cubes and 5 for white.
                breakCubeColorScore[ty] = breakCubeColor[ty] * 10;
            }
            else
            {
                breakCubeColorScore[ty] = breakCubeColor[ty] * 5;
            }



            // This runs once per game, because isFinish blocks repeats. The check is strict, so
            // with a goal of 200 it fires on the 201st cube.
            if( ! isFinish && breakActiveMission > ActiveMissionNeedBreakCube)
            {
                isFinish = true;

                if(ballNum > 0)
                {
                    // Each unused ball adds 50 points.
                    score += ballNum * 50;
                }

                {
                    int len = breakCubeColorScore.Length;
                    for (int i = 0; i < len; i++)
                    {
                        score += breakCubeColorScore[i];
                    }
                }

                // The reference score scales with the goal: 12000 at 200 cubes and 18000 at 300.
                // With 18000, one star needs more than 10800 and six stars need more than 28800.
                // At or below 10800, gradeStar keeps its prior value, which is 0 in a fresh game.
                float rg = 12000 * (ActiveMissionNeedBreakCube/ 200f);

                if (score > rg * 1.6f)
                    gradeStar = 6;
                else if (score > rg * 1.4f)
                    gradeStar = 5;
                else if (score > rg * 1.2f)
                    gradeStar = 4;
                else if (score > rg * 1)
                    gradeStar = 3;
                else if (score > rg * 0.8f)
                    gradeStar = 2;
                else if (score > rg * 0.6f)
                    gradeStar = 1;

                // The mission counts as won above half the reference, which is 9000 when the
                // reference is 18000. The |= keeps an earlier win.
                isMissionWin |= score > rg * 0.5f;



                if (GameData.Instance.Mission.missionStar[mission] < gradeStar)
                    GameData.Instance.Mission.missionStar[mission] = gradeStar;


                if (GameData.Instance.Mission.missionHighestScore[mission] < score)
                {
                    GameData.Instance.Mission.missionHighestScore[mission] = score;
                    isNewRecord = true;
                }



                if(isMissionWin)
                {
                    // Winning unlocks the next mission, capped at the last index of Scenery's
                    // config array.
                    if (GameData.Instance.Mission.unlockMissionId < mission + 1)
                    {
                        GameData.Instance.Mission.unlockMissionId = (mission + 1);

                        if (GameData.Instance.Mission.unlockMissionId >= Scenery.Instance.configs.Length - 1)
                        {
                            GameData.Instance.Mission.unlockMissionId = (Scenery.Instance.configs.Length - 1);
                        }
                    }
                }

                cubeBaseHp = ballBaseHp;

                GameData.Instance.Save();

                Game.Instance.MissionFinish();
            }
        }

        public void BallAdd(int v = 1)
        {
            ballNum += v;
        }

        public void BallConsume(int v = 1)
        {
            ballNum -= v;

            // Consuming more balls than remain leaves the count at zero instead of negative.
            if(ballNum < 0)
            {
                ballNum = 0;
            }
        }

        public int colorCombosLastBallSn = -1;

        public int scoreDoubleBallSum;
        public float scoreDoubleX;

        public bool IsScoreDouble()
        {
            // Reports whether any multiplied balls remained before this call, and always uses one
            // up, so each call counts as one fired ball.
            bool result = scoreDoubleBallSum > 0;

            scoreDoubleBallSum --;

            return result;
        }

        /// <summary>
        /// While a streak is active, each activation adds 1 to the multiplier, up to 9, and one more
        /// ball. A fresh streak starts at 2x for 5 balls.
        /// </summary>
        public void ScoreDoubleActive()
        {
            if(scoreDoubleBallSum > 0)
            {
                scoreDoubleX = Mathf.Min(scoreDoubleX + 1, 9);
                scoreDoubleBallSum ++;
                return;
            }

            scoreDoubleX = 2;

            if(scoreDoubleX > 9)
            {
                scoreDoubleX = 9;
            }

            scoreDoubleBallSum = 5;
        }
    }

    [SerializeField]
    GameConfig m_Config;
    [SerializeField]
    GameMission m_Mission;
    [SerializeField]
    NowData m_Now;

    public GameConfig Config
    {
        get
        {
            if (m_Config == null)
            {
                m_Config = new GameConfig();
            }
            return m_Config;
        }
    }
    public NowData Now
    {
        get
        {
            if (m_Now == null)
            {
                m_Now = new NowData();
                m_Now.ballBaseHp = Config.ballInitHp;
                m_Now.fireSpeed = Config.ballInitFireSpeed;
                m_Now.mission = GameData.Instance.Mission.unlockMissionId;

                // A fresh game gets a quarter of the goal in balls: 50 for mission 1 and 75 for
                // mission 5.
                m_Now.ballNum = m_Now.ActiveMissionNeedBreakCube / 4;
            }
            return m_Now;
        }
    }
    public GameMission Mission
    {
        get
        {
            if (m_Mission == null)
            {
                m_Mission = new GameMission();
            }
            return m_Mission;
        }
        set
        {
            m_Mission = value;
        }
    }

    public void NewGame()
    {
        m_Now = null;
    }

    public void NextMission()
    {
        m_Now = null;
        Now.mission = GameData.Instance.Mission.unlockMissionId;
    }


    public static string Double2Str(double d)
    {
        // Casting to int truncates toward zero, so 99.9 becomes "99" and -1.5 becomes "-1".
        return ((int)d).ToString();
    }
}
