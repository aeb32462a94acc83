/*
 * The tests drive the game only through Program.Start and Program.Run command strings, then read
 * fields of objects found by name. Engine, Time, Input and SceneManager are static, so the
 * constructor's Start is what separates tests: it destroys every object, drops coroutines and
 * touches, and resets keys and time scale. A press and release typed before a wait fall into the
 * same next frame, which sees the key both down and up.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Cinemachine;
using Xunit;

// Each test starts a new game in Main, as the example builds it, and plays it with typed commands
public class GameTests
{
    Transform player;
    GameObject robot;

    public GameTests()
    {
        Program.Start("Main");
        // These fields belong to this game only; after a later Program.Start they refer to
        // destroyed objects, which is why the assassin check finds Player again.
        player = GameObject.Find("Player").transform;
        robot = GameObject.Find("RoboGuard");
    }

    static string Scene => SceneManager.GetActiveScene().name;
    int RobotHealth => robot.GetComponent<eHealth>().health;
    static Transform Followed => GameObject.Find("CM vcam1").GetComponent<CinemachineVirtualCamera>().Follow;
    /// <summary>
    /// Health 1 inside HackZone makes the hack available, and the click is handled in the single
    /// frame that follows.
    /// </summary>
    static void TakeOver() => Program.Run("set RoboGuard eHealth health 1", "touch HackZone RoboGuard", "press Mouse0", "release Mouse0", "wait 0.02");

    [Fact]
    public void MenuButtonsLoadScenesAndQuit()
    {
        bool quit = false;
        // quitting is a static event, so each run adds a handler that stays subscribed.
        Application.quitting += () => quit = true;
        Program.Run("send UI MenuButton", "wait 0.02");
        Assert.Equal("MainMenu2", Scene);
        Program.Run("send UI StartButton");
        Assert.Equal("Main", Scene);
        Program.Run("send UI QuitButton");
        Assert.True(quit);
    }

    [Fact]
    public void EscapeOpensPauseMenuAndResumeClosesIt()
    {
        var pauseMenu = GameObject.Find("UI").GetComponent<UIManager>().pauseMenu;
        Program.Run("press Escape", "release Escape", "wait 0.02");
        Assert.True(pauseMenu.activeSelf);
        Program.Run("send UI ResumeButton");
        Assert.False(pauseMenu.activeSelf);
    }

    [Fact]
    public void HeldKeysMoveAndTurnPlayerFromCamera()
    {
        // Each wait 0.2 is 10 frames; the expected values mean 0.6 per held axis per 0.2 s (3
        // units a second), first along z for W, then along both axes for W and D, with equal x and
        // z input giving the 45 degree heading.
        Program.Run("press W", "wait 0.2", "press D", "wait 0.2", "release W", "release D", "press Space", "wait 0.02", "release Space");
        Assert.Equal(0.6, player.position.x, 3);
        Assert.Equal(1.2, player.position.z, 3);
        Assert.Equal(45, player.eulerAngles.y, 3);
        var body = player.GetComponent<Rigidbody>();
        body.velocity = new Vector3(1, 1, 1);
        Program.Run("wait 0.02");
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void ReleasingSpaceStrikesBodyInTriggerOnceEveryHalfSecond()
    {
        // Counted from the first strike, the second press lands 21 frames (0.42 s) later and is
        // ignored, the third 32 frames (0.64 s) later and hits.
        Program.Run("touch Player RoboGuard", "press Space", "release Space", "wait 0.02");
        Assert.Equal(2, RobotHealth);
        Program.Run("wait 0.4", "press Space", "release Space", "wait 0.02");
        Assert.Equal(2, RobotHealth);
        Program.Run("wait 0.2", "press Space", "release Space", "wait 0.02");
        Assert.Equal(1, RobotHealth);
    }

    [Fact]
    public void EnemyAtOneHealthInHackZoneOrAssassinTriggerMakesHackAvailable()
    {
        var hack = player.GetComponent<Ability_Hack>();
        Program.Run("set RoboGuard eHealth health 2", "touch HackZone RoboGuard", "wait 0.02");
        Assert.False(hack.hackAble);
        Program.Run("set RoboGuard eHealth health 1", "wait 0.02");
        Assert.True(hack.hackAble);
        Program.Run("leave HackZone RoboGuard");
        Assert.False(hack.hackAble);
        // A fresh game drops the HackZone touch, so here only the Back trigger touching
        // AssassinHitBox can make the hack available.
        Program.Start("Main");
        Program.Run("touch Back AssassinHitBox", "wait 0.02");
        Assert.True(GameObject.Find("Player").GetComponent<Ability_Hack>().hackAble);
    }

    [Fact]
    public void ClickTakesOverRoboGuard()
    {
        TakeOver();
        Program.Run("press Mouse0", "release Mouse0", "wait 0.02");
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Equal("Player", robot.tag);
        Assert.Equal("NotPlayer", player.gameObject.tag);
        Assert.True(Assert.Single(robot.GetComponents<PlayerController>()).enabled);
        Assert.Equal(3, RobotHealth);
        Assert.False(robot.GetComponent<AISensory>().enabled || robot.GetComponent<AIController>().enabled);
        Assert.False(player.GetComponent<SkinnedMeshRenderer>().enabled || player.GetComponent<PlayerController>().enabled);
        Assert.Equal(robot.transform.position.z, player.position.z);
        // Each frame at scale 0.1 adds just 0.002 s to Time.time, while 30 frames at full speed
        // add 0.6 s.
        Program.Run("wait 0.6");
        Assert.Equal(1, Time.timeScale);
        Assert.Same(robot.transform, Followed);
    }

    [Fact]
    public void ClickOnceEjectableBringsPlayerBack()
    {
        TakeOver();
        Program.Run("press D", "wait 1.6", "release D", "press Mouse0", "release Mouse0", "wait 0.02");
        // Find no longer sees the destroyed robot, yet the robot field still reaches its
        // transform, whose last position the player takes.
        Assert.Null(GameObject.Find("RoboGuard"));
        Assert.True(robot.transform.position.x > 1);
        Assert.Equal(robot.transform.position.x, player.position.x);
        Assert.Same(player, Followed);
        Assert.Equal("Player", player.gameObject.tag);
        Assert.True(player.GetComponent<PlayerController>().enabled);
        Assert.False(player.GetComponent<Ability_Hack>().hackAble);
    }

    [Fact]
    public void AnythingEnteringExitLoadsVictory()
    {
        Program.Run("touch Exit RoboGuard", "wait 0.02");
        Assert.Equal("victory", Scene);
    }

    [Fact]
    public void GearTurnsAndAnimatesWithHealthHeldTo100()
    {
        var gear = GameObject.Find("Gear");
        Program.Run("set Gear playerHealth pHealth 50", "wait 0.04");
        Assert.Equal(-2, gear.transform.eulerAngles.z, 3);
        Assert.Equal(0.5f, gear.GetComponent<Animator>().GetFloat("healthAmount"));
        Program.Run("set Gear playerHealth pHealth 150", "wait 0.02");
        Assert.Equal(100, gear.GetComponent<playerHealth>().pHealth);
    }

    // The rules the jobs rest on

    [Fact]
    public void ClickWithNoTargetChangesNothing()
    {
        // J and Mouse0 stay held at the end; the next test's Engine.Reset clears them.
        Program.Run("press Mouse0", "release Mouse0", "wait 0.02", "press J", "press Mouse0", "wait 0.02");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Player", player.gameObject.tag);
        Assert.True(player.GetComponent<PlayerController>().enabled);
    }
}
