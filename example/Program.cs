// The editor's part: builds each scene's objects as its scene file would, then plays typed commands.
using System;
using System.Globalization;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// The static constructor runs before Main and before the tests' first call. Every LoadScene,
    /// whether from Start or from a game script, therefore builds that scene's objects through
    /// Build.
    /// </summary>
    static Program() => SceneManager.sceneLoaded += scene => Build(scene.name);

    static void Main(string[] args)
    {
        // Application.Quit only raises quitting, so this handler is what ends the process; tests
        // never run Main, so there a quit leaves the host running.
        Application.quitting += () => Environment.Exit(0);
        Start(args.Length > 0 ? args[0] : "MainMenu2");
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    // A new game in that scene
    public static void Start(string scene)
    {
        // Input and time scale are cleared before loading, so a game begun while paused or slowed
        // starts at speed 1 with no key held; Time.time is not reset and keeps counting across
        // games.
        Engine.Reset();
        SceneManager.LoadScene(scene);
    }

    static void Build(string scene)
    {
        // Starting inactive also hides the pause menu from GameObject.Find, so typed commands
        // cannot name it until it is shown.
        var pauseMenu = new GameObject("PauseMenu");
        pauseMenu.SetActive(false);
        Make("UI", null, typeof(UIManager)).GetComponent<UIManager>().pauseMenu = pauseMenu;
        if (scene != "Main")
            return;
        var cam = Make("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 5, -5);
        // The forward setter normalizes (0, -1, 1) to (0, -0.71, 0.71) and gives eulerAngles (45,
        // 0, 0): pitched 45 degrees down, facing +z.
        cam.transform.forward = new Vector3(0, -1, 1);
        var player = Make("Player", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(SkinnedMeshRenderer), typeof(Ability_Hack), typeof(PlayerController), typeof(pCombat));
        player.tag = "Player";
        // Set after AddComponent, so Ability_Hack's Awake has already run while this field was
        // still unset.
        player.GetComponent<Ability_Hack>().player = player;
        // These children hang under Player by transform.parent, so destroying Player takes them
        // with it; touch and leave commands name them.
        Make("PlayerHitBox", player, typeof(BoxCollider));
        Make("HackZone", player, typeof(CapsuleCollider), typeof(hackDetection));
        Make("AssassinHitBox", player, typeof(CapsuleCollider));
        var robot = Make("RoboGuard", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(eHealth), typeof(AISensory), typeof(AIController));
        robot.tag = "Enemy";
        robot.transform.position = new Vector3(0, 0, 2);
        Make("Back", robot, typeof(BoxCollider), typeof(Assassin));
        Make("CM vcam1", null, typeof(CinemachineVirtualCamera), typeof(FollowCamTarget)).GetComponent<CinemachineVirtualCamera>().Follow = player.transform;
        Make("Gear", null, typeof(playerHealth), typeof(Animator), typeof(gearScript));
        Make("Exit", null, typeof(BoxCollider), typeof(WinTheGame));
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var o = new GameObject(name);
        o.transform.parent = parent?.transform;
        foreach (var c in components)
            o.AddComponent(c);
        return o;
    }

    // One command a line; each prints the scene, the time and the time scale
    public static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            // Words split on single spaces; a command missing a word throws
            // IndexOutOfRangeException, printed like any other failure, and an unknown command
            // does nothing but still prints the status line.
            var w = line.Split(' ');
            try
            {
                switch (w[0])
                {
                    case "press": Engine.Press(Enum.Parse<KeyCode>(w[1])); break;
                    case "release": Engine.Release(Enum.Parse<KeyCode>(w[1])); break;
                    case "touch": Engine.Touch(Get(w[1]), Get(w[2])); break;
                    case "leave": Engine.Leave(Get(w[1]), Get(w[2])); break;
                    case "send": Get(w[1]).SendMessage(w[2]); break;
                    case "set":
                        // Takes the first component whose type name matches, then a public field
                        // (not a property), converting the text with the invariant culture: "set
                        // RoboGuard eHealth health 1" stores the int 1.
                        var c = Get(w[1]).GetComponents<Component>().First(k => k.GetType().Name == w[2]);
                        var f = c.GetType().GetField(w[3]);
                        f.SetValue(c, Convert.ChangeType(w[4], f.FieldType, CultureInfo.InvariantCulture));
                        break;
                    // Whole frames of 0.02 s: "wait 0.5" runs 25 frames.
                    case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                    // The name is the rest of the line after "show ", so a name with a space such
                    // as "CM vcam1" works here but not in the other commands.
                    case "show": Show(Get(line.Substring(5))); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            Console.WriteLine($"[{SceneManager.GetActiveScene().name} time {Time.time:F2} timeScale {Time.timeScale}]");
        }
    }

    /// <summary>
    /// Only active objects are found, so an inactive one is reported as missing.
    /// </summary>
    static GameObject Get(string name) => GameObject.Find(name) ?? throw new Exception("no " + name);

    static void Show(GameObject o)
    {
        Console.WriteLine($"{o.name} tag {o.tag} active {o.activeSelf}");
        foreach (var c in o.GetComponents<Component>())
            Console.WriteLine("  " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => $" {f.Name}={f.GetValue(c)}")));
    }
}
