/*
 * Creates, from placeholder objects, the hierarchies the game scripts expect in each of the three
 * scenes, plus the prefabs those scripts instantiate. Entrance builds the framework root and the
 * entrance object directly, while Register hands EngineHost the Loading and Game builders under
 * those scene names. Each builder keeps the same order: create an inactive root, attach components
 * and set their fields (through Inspect for non-public ones), then activate, so the game scripts
 * first wake on a finished tree. IsGun and TestMission must be set before Game runs, since Game
 * copies them into the ball emitter.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using PelveVia.UI;

namespace Play
{
    /// <summary>
    /// The scenes the engine would load: Entrance (with _PelveVia), Loading and Game. They hold only
    /// the objects the game's code finds by name or is handed in fields, with blank placeholder art.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Inspector setting BallEmitter.isGun.</summary>
        public static bool IsGun;
        /// <summary>Inspector setting BallEmitter.testMission.</summary>
        public static int TestMission = -1;

        /// <summary>
        /// Configs makes one more SceneryConfig than this count because index 0 is Home, so 10
        /// missions give 11 entries.
        /// </summary>
        public const int MissionCount = 10;

        /// <summary>
        /// Runs parallel to s_ColorHex, entry by entry. Both must stay the same length, because
        /// Game indexes s_ColorHex up to s_Colors.Length.
        /// </summary>
        static readonly PhysicBoxColor[] s_Colors =
        {
            PhysicBoxColor.White, PhysicBoxColor.Gray, PhysicBoxColor.Green, PhysicBoxColor.Yellow,
            PhysicBoxColor.Red, PhysicBoxColor.Purple, PhysicBoxColor.Black
        };

        /// <summary>
        /// Configs reads the first seven entries by fixed index into its material slots, so this
        /// needs at least seven.
        /// </summary>
        static readonly string[] s_ColorHex = { "FFFFFF", "808080", "2ECC40", "FFDC00", "FF4136", "B10DC9", "111111" };

        public static void Register()
        {
            // Each builder logs the scene name before it builds.
            EngineHost.RegisterScene("Loading", () => { System.Console.WriteLine("scene: Loading"); Loading(); });
            EngineHost.RegisterScene("Game", () => { System.Console.WriteLine("scene: Game"); Game(); });
        }

        /// <summary>Sets an inspector field that the class keeps private.</summary>
        static void Inspect(object target, string field, object value)
        {
            // Walks from the runtime type up through its base classes, because GetField with
            // NonPublic does not return private fields declared on a base type.
            System.Type t = target.GetType();
            FieldInfo f = null;
            while (f == null && t != null)
            {
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                t = t.BaseType;
            }
            // If no class in the chain declares the field, f is still null here and this throws
            // NullReferenceException; a value of the wrong type makes SetValue throw
            // ArgumentException.
            f.SetValue(target, value);
        }

        public static void Entrance()
        {
            // The framework root is built and activated first, so its objects are already active
            // when Entrance wakes at Build.Activate below.
            PelveViaBuilder.Build(UiPrefabs());

            GameObject root = Build.Root("Entrance");
            GameObject canvas = Build.Ui("Canvas", root.transform, typeof(Canvas));
            Image bg = Build.Img("Fade Bg", canvas.transform);
            // The fade background starts as black with alpha 0, that is fully transparent.
            bg.color = new Color(0, 0, 0, 0);
            global::Entrance e = root.AddComponent<global::Entrance>();
            e.fadeBg = bg.gameObject.AddComponent<Fade>();
            e.toScene = "Game";
            Build.Activate(root);
        }

        public static void Loading()
        {
            // Loading has nothing to fill, so its root is activated at once and the component is
            // added to an already active object.
            Build.Activate(Build.Root("Loading")).AddComponent<global::Loading>();
        }

        static Material Mat(string hex)
        {
            // Each call makes a new Material, so the objTop and objDown materials that Configs
            // makes per config are not shared between configs.
            Material m = new Material(Shader.Find("Standard"));
            m.color = Global.String2Color(hex);
            return m;
        }

        public static void Game()
        {
            GameObject game = Build.Root("_Game");
            // Game is added while _Game is still inactive, so its Awake waits for the
            // Build.Activate at the end, after the emitters and scenery exist.
            game.AddComponent<global::Game>();

            // camera rig: Camera Rig/Cameraman/Main Camera, the gunsight at the camera
            GameObject rig = Build.Node("Camera Rig", game.transform);
            GameObject man = Build.Node("Cameraman", rig.transform);
            // The camera also carries GC_Camera and a blur effect, which starts disabled.
            GameObject cam = Build.Node("Main Camera", man.transform, typeof(Camera), typeof(PelveVia.Director.GC_Camera), typeof(RapidBlurEffect));
            cam.GetComponent<RapidBlurEffect>().enabled = false;

            GameObject gunsightGo = Build.Node("Gunsight", cam.transform);
            Gunsight gunsight = gunsightGo.AddComponent<Gunsight>();
            gunsight.pointer = Build.Node("Pointer", gunsightGo.transform).transform;
            gunsight.ball = Build.Node("Ball", gunsightGo.transform).transform;
            // Line hangs under Pointer rather than under the gunsight root; the loop then gives
            // Ball and Line each a Power and a Gun renderer child.
            gunsight.line = Build.Node("Line", gunsight.pointer).transform;
            foreach (Transform t in new[] { gunsight.ball, gunsight.line })
            {
                Build.Node("Power", t, typeof(MeshRenderer));
                Build.Node("Gun", t, typeof(MeshRenderer));
            }
            // The gunsight starts inactive but stays under the camera, so it keeps moving with the
            // camera.
            gunsightGo.SetActive(false);

            // ball emitter, with the scenery and home that move with it
            GameObject emitterGo = Build.Node("Ball Emitter", game.transform);
            BallEmitter emitter = emitterGo.AddComponent<BallEmitter>();
            // The command-line options reach the emitter here, so they apply only to a Game built
            // after Session.Start has set them.
            emitter.isGun = IsGun;
            emitter.testMission = TestMission;
            emitter.gunsight = gunsight;
            emitter.container = Build.Node("Balls", emitterGo.transform).transform;

            GameObject lightGo = Build.Node("Point Light", game.transform, typeof(Light));
            lightGo.GetComponent<Light>().intensity = 1.5f;
            // The light's BallFollowLight is handed to the emitter, and the light then starts
            // inactive.
            emitter.pointLight = lightGo.AddComponent<BallFollowLight>();
            lightGo.SetActive(false);

            // Scenery is a child of the emitter and moves with it, while its container is a child
            // of _Game and does not follow the emitter.
            GameObject sceneryGo = Build.Node("Scenery", emitterGo.transform);
            Scenery scenery = sceneryGo.AddComponent<Scenery>();
            scenery.container = Build.Node("Scenery Objects", game.transform).transform;

            GameObject backdrop = Build.Node("Backdrop", game.transform);
            SceneryBg sceneryBg = backdrop.AddComponent<SceneryBg>();
            sceneryBg.fadeBg = Build.Node("Fade", backdrop.transform, typeof(MeshRenderer)).transform;
            // The fade quad gets a black material and starts inactive.
            sceneryBg.fadeBg.GetComponent<Renderer>().sharedMaterial = Mat("000000");
            sceneryBg.fadeBg.gameObject.SetActive(false);
            scenery.sceneryBg = sceneryBg;

            // Configs puts its SceneryConfig objects under the scenery node and any per-config
            // backgrounds under the backdrop, so it needs both.
            Configs(sceneryGo.transform, backdrop.transform, scenery);

            GameObject homeGo = Build.Node("Home", emitterGo.transform);
            Home home = homeGo.AddComponent<Home>();
            GameObject menuGo = Build.Node("Mission Menu", homeGo.transform);
            // The menu sits 1000 units ahead of and 100 below the home node, and its ring
            // container is scaled 10 times.
            menuGo.transform.localPosition = new Vector3(0, -100, 1000);
            Mission3DMenu menu = menuGo.AddComponent<Mission3DMenu>();
            menu.container = Build.Node("Ring", menuGo.transform).transform;
            menu.container.localScale = new Vector3(10, 10, 10);
            menuGo.SetActive(false);
            home.menu3D = menu;

            // cube emitter
            GameObject cubeGo = Build.Node("Cube Emitter", game.transform);
            CubeEmitter cubes = cubeGo.AddComponent<CubeEmitter>();
            cubes.cubeContainer = Build.Node("Cubes", cubeGo.transform).transform;
            cubes.fragmentContainer = Build.Node("Fragments", cubeGo.transform).transform;
            cubes.groupContainer = Build.Node("Groups", cubeGo.transform).transform;
            // An inactive child named Group sits beside the three containers; no field here points
            // at it.
            Build.Node("Group", cubeGo.transform).SetActive(false);

            PhysicBoxColor_Setting colors = Build.Node("Color Setting", cubeGo.transform).AddComponent<PhysicBoxColor_Setting>();
            // One Li per colour, pairing the enum value with its UI colour, which is parsed from
            // the hex string at the same index.
            var lis = new PhysicBoxColor_Setting.Li[s_Colors.Length];
            for (int i = 0; i < lis.Length; i++)
            {
                lis[i] = new PhysicBoxColor_Setting.Li();
                lis[i].color = s_Colors[i];
                lis[i].colorUI = Global.String2Color(s_ColorHex[i]);
            }
            // m_Lis is not public, so it is set through Inspect, which also searches base classes.
            Inspect(colors, "m_Lis", lis);

            Build.Activate(game);
        }

        /// <summary>
        /// Index 0 is Home (its seven logo pieces), then one config per mission.
        /// </summary>
        static void Configs(Transform scenery, Transform backdrop, Scenery s)
        {
            Transform parent = Build.Node("Config", scenery).transform;

            var mats = new Material[s_ColorHex.Length];
            // Seven materials, one per hex entry; every config below reuses these same seven for
            // its cube slots.
            for (int i = 0; i < mats.Length; i++) mats[i] = Mat(s_ColorHex[i]);

            var logo = new Transform[7];
            // The logo pieces step 4 units along x and alternate in height: i = 0 gives (-12, 0,
            // 0), i = 1 gives (-8, 2, 0), and i = 6 gives (12, 0, 0). CubePrefab applies this
            // position to the Intact box.
            for (int i = 0; i < logo.Length; i++) logo[i] = CubePrefab("Logo " + i, new Vector3(i * 4 - 12, (i % 2) * 2, 0));
            // All missions share three cube prefabs at the origin, and every config gets these
            // same arrays and the same ball, not copies.
            var cubes = new[] { CubePrefab("Cube A", Vector3.zero), CubePrefab("Cube B", Vector3.zero), CubePrefab("Cube C", Vector3.zero) };
            var objs = new[] { SceneryObjPrefab("Rock Top", SceneryObjPosType.Top), SceneryObjPrefab("Rock Down", SceneryObjPosType.Down) };
            Ball ball = BallPrefab();

            // Index 0 is Home, and indices 1 to MissionCount are named Mission1 to Mission10.
            s.configs = new SceneryConfig[MissionCount + 1];
            for (int i = 0; i <= MissionCount; i++)
            {
                string id = i == 0 ? "Home" : "Mission" + i;
                SceneryConfig c = Build.Node(id, parent).AddComponent<SceneryConfig>();
                c.sceneryId = id;
                c.cubeWhite = mats[0];
                c.cubeGray = mats[1];
                c.cubeGreen = mats[2];
                c.cubeYellow = mats[3];
                c.cubeRed = mats[4];
                c.cubePurple = mats[5];
                c.cubeBlack = mats[6];
                c.objTop = Mat("334455");
                c.objDown = Mat("554433");
                // The chained assignment sets both limits to 4.
                c.objTopLimit = c.objDownLimit = 4;
                c.physicCube = i == 0 ? logo : cubes;
                c.sceneryObj = objs;
                c.fireBall = ball;
                // Only every third config gets its own inactive background: i = 0, 3, 6 and 9,
                // that is Home, Mission3, Mission6 and Mission9. The others leave bg unset.
                if (i % 3 == 0)
                {
                    c.bg = Build.Node("Bg " + id, backdrop, typeof(MeshRenderer)).transform;
                    c.bg.gameObject.SetActive(false);
                }
                s.configs[i] = c;
            }
        }

        /// <summary>A cube prefab: "Intact" and its fragments "Fragment5" to "Fragment10".</summary>
        static Transform CubePrefab(string name, Vector3 pos)
        {
            GameObject root = Build.Root(name);
            Build.Box("Intact", root.transform).transform.localPosition = pos;
            // Six fragment sets, for n = 5 to 10, each named FragmentN, holding n small rigid
            // boxes and starting inactive.
            for (int n = 5; n <= 10; n++)
            {
                GameObject f = Build.Node("Fragment" + n, root.transform);
                for (int k = 0; k < n; k++)
                {
                    GameObject piece = Build.Box("Piece" + k, f.transform, 0.4f);
                    // Pieces lie on a 3 by 3 grid 0.3 apart, centred in x and y, with a second
                    // layer from k = 9 on, since k / 9 is integer division. For example, k = 4
                    // gives (0, 0, -0.15) and k = 9 gives (-0.3, -0.3, 0.15).
                    piece.transform.localPosition = new Vector3((k % 3 - 1) * 0.3f, (k / 3 % 3 - 1) * 0.3f, (k / 9 - 0.5f) * 0.3f);
                    piece.AddComponent<Rigidbody>();
                }
                f.SetActive(false);
            }
            // Intact stays active while the fragments are hidden; the prefab is returned as its
            // Transform, the element type of SceneryConfig.physicCube.
            return Build.Prefab(root).transform;
        }

        static SceneryObj SceneryObjPrefab(string name, SceneryObjPosType type)
        {
            GameObject root = Build.Root(name);
            // The body renderer starts inactive.
            Build.Node("Body", root.transform, typeof(MeshRenderer)).SetActive(false);
            SceneryObj o = root.AddComponent<SceneryObj>();
            o.type = type;
            Build.Prefab(root);
            return o;
        }

        static Ball BallPrefab()
        {
            GameObject root = Build.Root("Fire Ball");
            root.AddComponent<BoxCollider>();
            // The fire ball has a collider and a rigidbody with gravity turned off.
            root.AddComponent<Rigidbody>().useGravity = false;
            GameObject face = Build.Node("Face", root.transform);
            Build.Node("Quad", face.transform, typeof(MeshRenderer)).GetComponent<Renderer>().sharedMaterial = Mat("FFFFFF");
            Ball b = root.AddComponent<Ball>();
            Build.Prefab(root);
            return b;
        }

        /// <summary>The game's own UI prefabs, in the Prefab manager's list.</summary>
        static List<GameObject> UiPrefabs()
        {
            // Each prefab built here is added to the list in build order, except Mission Grade,
            // which is reached only through UI_MIssionFinish.gradePrefab.
            var list = new List<GameObject>();

            // UI Main: the home panel and the gaming HUD
            GameObject main = Build.Root("UI Main", true);
            UI_Home home = Build.Ui("Home", main.transform).AddComponent<UI_Home>();
            home.playerBtn = Build.Button("Player Btn", home.transform, "Player");
            home.settingBtn = Build.Button("Setting Btn", home.transform, "Setting");
            home.rankingBtn = Build.Button("Ranking Btn", home.transform, "Ranking");
            GameObject guideGo = Build.Ui("Guide", home.transform);
            GC_UIGuide guide = guideGo.AddComponent<GC_UIGuide>();
            // guideLis gets one item per string here, each with a text label and a Finger node
            // holding two images.
            string[] steps = { "Throw balls at the logo and break it", "Break a mission cube to start it" };
            guide.guideLis = new GC_UIGuideLi[steps.Length];
            for (int i = 0; i < steps.Length; i++)
            {
                GameObject li = Build.Ui("Step" + (i + 1), guideGo.transform);
                Build.Label("Text", li.transform, steps[i]);
                GameObject finger = Build.Ui("Finger", li.transform);
                Build.Img("Touch Big", finger.transform);
                Build.Img("Touch", finger.transform);
                guide.guideLis[i] = li.AddComponent<GC_UIGuideLi>();
            }
            guideGo.SetActive(false);
            home.guide = guide;

            UI_Gaming gaming = Build.Ui("Gaming", main.transform).AddComponent<UI_Gaming>();
            gaming.scoreTxt = Build.Label("Score", gaming.transform, "0");
            // The score label starts at "0" and gets a UI_LerpNumber on the same object.
            gaming.scoreTxt.gameObject.AddComponent<UI_LerpNumber>();
            gaming.bestScoreTxt = Build.Label("Best", gaming.transform);
            gaming.totalScoreTxt = Build.Label("Total", gaming.transform);
            gaming.ballSumTxt = Build.Label("Balls", gaming.transform);
            gaming.progressTxt = Build.Label("Progress", gaming.transform);
            gaming.progressImg = Build.Img("Progress Bar", gaming.transform);
            gaming.pauseBtn = Build.Button("Pause Btn", gaming.transform, "Pause");
            UI_DoubleTips tips = Build.Ui("Double Tips", gaming.transform).AddComponent<UI_DoubleTips>();
            tips.doubleTitle = Build.Label("Title", tips.transform);
            GameObject balls = Build.Ui("Ball", tips.transform);
            // Five white images named 1 to 5 under the Ball node.
            for (int i = 1; i <= 5; i++) Build.Img(i.ToString(), balls.transform).color = Color.white;
            tips.gameObject.SetActive(false);
            gaming.doubleTips = tips;
            UI_ColorHits hits = Build.Ui("Color Hits", gaming.transform).AddComponent<UI_ColorHits>();
            hits.bg = Build.Img("Bg", hits.transform);
            hits.titleTxt = Build.Label("Title", hits.transform);
            hits.scoreTxt = Build.Label("Score", hits.transform);
            hits.gameObject.SetActive(false);
            gaming.colorHits = hits;

            UI_Main uiMain = main.AddComponent<UI_Main>();
            uiMain.uiHome = home;
            uiMain.uiGameing = gaming;
            // UI_Main is added last, once both panels exist, and gets references to them.
            list.Add(Build.Prefab(main));

            // widgets
            GameObject cube = Build.Root("UI Cube", true);
            cube.AddComponent<UI_Cube>().digitTxt = Build.Label("Digit", cube.transform);
            list.Add(Build.Prefab(cube));

            GameObject ball = Build.Root("UI Ball", true);
            ball.AddComponent<UI_Ball>().digitTxt = Build.Label("Digit", ball.transform);
            list.Add(Build.Prefab(ball));

            GameObject mission = Build.Root("UI Mission", true);
            UI_Mission um = mission.AddComponent<UI_Mission>();
            um.missionStar = Build.Ui("Star", mission.transform).transform;
            // Three white star images named 1 to 3.
            for (int i = 1; i <= 3; i++) Build.Img(i.ToString(), um.missionStar).color = Color.white;
            um.missionUnlock = Build.Ui("Unlock", mission.transform).transform;
            list.Add(Build.Prefab(mission));

            // course
            GameObject course = Build.Root("UI Course", true);
            Build.Label("Title", course.transform, "Cubes");
            UI_Course uc = course.AddComponent<UI_Course>();
            uc.table = Build.Ui("Table", course.transform).transform;
            uc.okBtn = Build.Button("Ok Btn", course.transform, "OK");
            list.Add(Build.Prefab(course));

            GameObject courseTd = Build.Root("UI Course Td", true);
            UI_CourseTd ctd = courseTd.AddComponent<UI_CourseTd>();
            // The row's own background Image is added on its root and handed to bg.
            ctd.bg = courseTd.AddComponent<Image>();
            ctd.colorIcon = Build.Img("Icon", courseTd.transform);
            ctd.titleTxt = Build.Label("Title", courseTd.transform);
            ctd.infoTxt = Build.Label("Info", courseTd.transform);
            list.Add(Build.Prefab(courseTd));

            // mission finish
            GameObject grade = Build.Root("Mission Grade");
            // Three star boxes; the prefab is kept as its MissionGrade component for the finish
            // form's gradePrefab field.
            for (int i = 1; i <= 3; i++) Build.Box("Star" + i, grade.transform);
            MissionGrade gradePrefab = grade.AddComponent<MissionGrade>();
            Build.Prefab(grade);

            GameObject finish = Build.Root("UI Mission Finish", true);
            Build.Img("Bg", finish.transform).color = new Color(0, 0, 0, 0);
            UI_MIssionFinish uf = finish.AddComponent<UI_MIssionFinish>();
            uf.gradePrefab = gradePrefab;
            uf.titleTxt = Build.Label("Title", finish.transform, "Mission Complete");
            uf.table = (RectTransform)Build.Ui("Table", finish.transform).transform;
            uf.gradePoint = (RectTransform)Build.Ui("Grade", finish.transform).transform;
            uf.btnBack = Build.Button("Back Btn", finish.transform, "Back");
            uf.btnReplay = Build.Button("Replay Btn", finish.transform, "Replay");
            uf.btnNext = Build.Button("Next Btn", finish.transform, "Next");
            // The Next button gets a Skin with a visible Normal image and an inactive Disabled
            // image.
            GameObject skin = Build.Ui("Skin", uf.btnNext.transform);
            Build.Img("Normal", skin.transform);
            Build.Img("Disabled", skin.transform).gameObject.SetActive(false);
            uf.btnRecordPlay = Build.Button("Record Btn", finish.transform, "Replay Video");
            list.Add(Build.Prefab(finish));

            GameObject td = Build.Root("UI MIssionFinish Td", true);
            UI_MIssionFinish_CubeTd ftd = td.AddComponent<UI_MIssionFinish_CubeTd>();
            td.AddComponent<Image>();
            ftd.colorIcon = Build.Img("Icon", td.transform);
            ftd.colorText = Build.Label("Count", td.transform);
            // scoreTxt takes the UI_LerpNumber added to the Score label, not the Text itself.
            ftd.scoreTxt = Build.Label("Score", td.transform).gameObject.AddComponent<UI_LerpNumber>();
            list.Add(Build.Prefab(td));

            GameObject record = Build.Root("New Record", true);
            Build.Label("Title", record.transform, "New Record");
            NewRecord nr = record.AddComponent<NewRecord>();
            nr.dampingRibbon = Build.Img("Ribbon", record.transform).gameObject.AddComponent<Damping>();
            nr.dampingRibbon.isScale = true;
            Image flare = Build.Img("Flare", record.transform);
            flare.color = new Color(1, 1, 1, 0);
            nr.fadeFlare = flare.gameObject.AddComponent<Fade>();
            list.Add(Build.Prefab(record));

            // pause
            GameObject pause = Build.Root("UI Simple Pause", true);
            GC_UISimplePause sp = pause.AddComponent<GC_UISimplePause>();
            sp.resumeBtn = Build.Button("Resume Btn", pause.transform);
            sp.exitBtn = Build.Button("Exit Btn", pause.transform);
            list.Add(Build.Prefab(pause));

            return list;
        }
    }
}
