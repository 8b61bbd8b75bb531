/*
 * Drives the level scenes end to end through host text commands and checks the returned status
 * lines, live scene objects and static game state. Each test's constructor clicks ButtonPlay,
 * which the tests expect to reach Scene1's briefing. Small helpers leave the briefing, count live
 * objects by name, measure degrees between two directions, and step single frames until a
 * condition holds. The tests cover firing and zoom, the bullet-time shot and its action camera,
 * the health bar, enemy patrol, hiding and firing, the pause, passed and failed panel buttons, and
 * ads. Static flags changed for a test are set back in the test itself where later tests could see
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using N = System.Numerics;

public class LevelTests : GameTest
{
    public LevelTests() => Do("click ButtonPlay");

    static void Play() => Do("click Play2Button");
    /// <summary>
    /// Every scene object has a Transform, so this counts live objects by name; prefabs are out of
    /// the scene and are not counted.
    /// </summary>
    static int Count(string name) => GameObject.FindObjectsOfType<Transform>().Count(t => t.name == name);
    /// <summary>
    /// The clamp keeps rounding just past ±1 from turning Acos into NaN. For example, (1, 0, 0)
    /// against (0, 1, 0) gives 90.
    /// </summary>
    static float Angle(Vector3 a, Vector3 b) => MathF.Acos(Math.Clamp(N.Vector3.Dot(N.Vector3.Normalize(a), N.Vector3.Normalize(b)), -1, 1)) * 180 / MathF.PI;
    static NewEnemyAI Enemy(string name) => Get<NewEnemyAI>(name);
    /// <summary>
    /// The condition is checked before each frame, so nothing runs if it already holds. The final
    /// assert fails the test when the frame budget runs out first.
    /// </summary>
    static void Until(Func<bool> done, int frames)
    {
        for (var i = 0; i < frames && !done(); i++) Do("frames 1");
        Assert.True(done());
    }

    [Fact]
    public void BriefingHoldsTimeUntilPlay()
    {
        // The trailing space checks that BriefPanel is the only visible panel, because the health
        // field follows the list.
        Assert.Contains("Scene1 timeScale=0 panels=BriefPanel ", Do("frames 1"));
        Assert.Contains("Scene1 timeScale=1 panels=HUDPanel ", Do("click Play2Button"));
    }

    [Fact]
    public void HudFiresAndZooms()
    {
        Play();
        Gun.hasShot = false;
        Do("click Fire");
        Assert.True(Gun.hasShot);
        // The prefab is out of the scene, so exactly one Bullet means exactly one fired copy.
        Assert.Equal(1, Count("Bullet"));
        Assert.Contains("zoomed=True", Do("click Zoom"));
        Assert.Contains("zoomed=False", Do("click Zoom"));
    }

    [Fact]
    public void BulletTimeUntilTheBulletHitsTheGuard()
    {
        Play();
        Do("click Fire");
        var bullet = GameObject.FindGameObjectWithTag("Bullet").transform;
        var camera = GameObject.Find("ActionCamera");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.True(Angle(bullet.GetComponent<Rigidbody>().velocity, bullet.forward) < 0.1f);
        Assert.InRange(camera.transform.position.x - bullet.position.x, -100, 100);
        Assert.InRange(camera.transform.position.y - bullet.position.y, -100, 100);
        Assert.Contains("timeScale=0 panels=PausePanel ", Do("click PauseButton"));
        // Resuming restores the bullet-time scale of 0.3, not 1.
        Assert.Contains("timeScale=0.3 panels=HUDPanel ", Do("click ResumeButton"));
        Until(() => GameObject.FindGameObjectWithTag("Bullet") == null, 200);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(camera.transform.parent);
        // After the hit, the camera is detached from the bullet and its look target is the guard
        // it struck.
        Assert.Same(GameObject.Find("guard"), camera.GetComponent<actioncamera>().looktarget);
    }

    [Fact]
    public void BulletThatHitsNothingIsGoneAfterFiveSeconds()
    {
        Play();
        // Pitching by -90 about x turns the forward (0, 0, 1) to (0, 1, 0), so the shot goes
        // straight up and hits nothing.
        GameObject.Find("Player").transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        Do("click Fire");
        // At the 0.3 scale each frame advances 0.006 s, so 800 frames make 4.8 s and the bullet
        // remains. The 60 further frames pass 5 s.
        Do("frames 800");
        Assert.Equal(1, Count("Bullet"));
        Do("frames 60");
        // The camera is a child of the bullet and goes with it.
        Assert.Equal(0, Count("Bullet") + Count("ActionCamera"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ActionCameraTurnsToItsTargetAndGoes()
    {
        Play();
        Do("click Fire");
        var camera = GameObject.Find("ActionCamera").transform;
        Until(() => camera.parent == null, 200);
        var guard = GameObject.Find("guard").transform;
        var before = Angle(camera.forward, guard.position - camera.position);
        Do("frames 50");
        Assert.True(Angle(camera.forward, guard.position - camera.position) < before);
        Do("frames 110");
        // 110 frames after the turn check, the detached camera has been destroyed as well.
        Assert.Equal(0, Count("ActionCamera"));
    }

    [Theory]
    [InlineData("ButtonPlay", "Scene1")]
    [InlineData("Playbutton", "Scene2")]
    public void HealthBarShowsHealth(string button, string scene)
    {
        Host.Start();
        AS_BulletHiter.health = 0;
        // In the freshly started main menu these buttons lie on hidden panels, so Click falls back
        // to the first match.
        Do("click " + button);
        Assert.Contains(scene + " timeScale=0 panels=BriefPanel health=100 ", Do("frames 1"));
        AS_BulletHiter.health = 40;
        // The bar follows the static health value on the next frame.
        Assert.Contains(" health=40 ", Do("frames 1"));
    }

    [Fact]
    public void CommanderWalksItsPatrolInALoop()
    {
        Play();
        var commander = Enemy("commander");
        var visited = new List<int> { commander.currentindex };
        for (var i = 0; i < 1000 && visited.Count < 5; i++)
        {
            Do("frames 1");
            if (commander.currentindex != visited[^1]) visited.Add(commander.currentindex);
        }
        // With three points the index runs 1, 2, then wraps to 0, so the patrol repeats.
        Assert.Equal(new[] { 1, 2, 0, 1, 2 }, visited);
    }

    [Fact]
    public void SoldierStandsAtItsSecondPoint()
    {
        Play();
        var soldier = Enemy("soldier");
        var agent = soldier.GetComponent<NavMeshAgent>();
        Until(() => !agent.enabled, 100);
        var stop = soldier.transform.position;
        Assert.True(Vector3.Distance(stop, soldier.petrolpoints[1].transform.position) < 1);
        // At time scale 1, 95 frames are 1.9 s, still under the standing time of 2. The next 10
        // frames reach 2.1 s, and the soldier moves on.
        Do("frames 95");
        Assert.Equal(stop, soldier.transform.position);
        Do("frames 10");
        Assert.True(agent.enabled && Vector3.Distance(stop, soldier.transform.position) > 0);
    }

    [Fact]
    public void ABulletSendsEnemiesToHideAndFire()
    {
        Play();
        Do("click Fire");
        Do("frames 50");
        Assert.Equal(NewEnemyAI.Status.idel, Enemy("guard").cruttentStatus);
        // After 140 frames in all, every enemy, including ones not near the shot, has switched to
        // running to hide.
        Do("frames 90");
        foreach (var name in new[] { "commander", "soldier", "guard" })
            Assert.Equal(NewEnemyAI.Status.runtohide, Enemy(name).cruttentStatus);
        var guard = Enemy("guard");
        Until(() => Count("EnemyBullet") > 0, 700);
        Assert.True(Vector3.Distance(guard.transform.position, guard.hidingpoint.transform.position) < 1);
        var shot = GameObject.Find("EnemyBullet").transform;
        // With accuracy 2, the enemy shot must point within 4 degrees of the player.
        Assert.True(Angle(shot.forward, GameObject.Find("Player").transform.position - shot.position) < 2 * guard.accuracy);
    }

    [Fact]
    public void EnemyHidesAfterItsFourthShotThenFiresAgain()
    {
        Play();
        var guard = Enemy("guard");
        guard.cruttentStatus = NewEnemyAI.Status.firing;
        Until(() => guard.cruttentStatus == NewEnemyAI.Status.hiding, 2500);
        // Four fired copies exist when the guard turns to hiding.
        Assert.Equal(4, Count("EnemyBullet"));
        Until(() => guard.cruttentStatus == NewEnemyAI.Status.firing, 300);
    }

    [Fact]
    public void EnemyChangingPositionFiresFromAnotherPoint()
    {
        Play();
        var guard = Enemy("guard");
        guard.cruttentStatus = NewEnemyAI.Status.changeingposition;
        Until(() => guard.cruttentStatus == NewEnemyAI.Status.firing, 200);
        Assert.NotEqual(0, guard.currentindex);
        Assert.True(Vector3.Distance(guard.transform.position, guard.petrolpoints[guard.currentindex].transform.position) < 1);
        Until(() => Count("EnemyBullet") > 0, 600);
    }

    [Fact]
    public void EnemyWithOnePointChangesPositionToIt()
    {
        Play();
        var guard = Enemy("guard");
        guard.petrolpoints = guard.petrolpoints[..1];
        guard.cruttentStatus = NewEnemyAI.Status.changeingposition;
        // Until runs on another thread with a 5 s limit, so a step that never ends with a single
        // point fails the test instead of stalling the run.
        Assert.True(System.Threading.Tasks.Task.Run(() => Until(() => guard.cruttentStatus == NewEnemyAI.Status.firing, 10)).Wait(5000));
    }

    [Fact]
    public void PausePanelButtons()
    {
        Play();
        Assert.Contains("timeScale=0 panels=PausePanel ", Do("click PauseButton"));
        Assert.Contains("timeScale=1 panels=HUDPanel ", Do("click ResumeButton"));
        Do("click PauseButton");
        (MISSITIONMANAGER.hasPassed, MissionsManager.missionPassed, MISSITIONMANAGER.enemykilled, MISSITIONMANAGER.bulletfired) = (true, true, 2, 3);
        Assert.Contains("Scene1 timeScale=0 panels=BriefPanel ", Do("click RestartButton"));
        Assert.False(MISSITIONMANAGER.hasPassed || MissionsManager.missionPassed);
        Assert.Equal(0, MISSITIONMANAGER.enemykilled + MISSITIONMANAGER.bulletfired);
        Play();
        Do("click PauseButton");
        Assert.StartsWith("MainMenu ", Do("click MenuButton"));
        Do("click Playbutton");
        Play();
        Do("click PauseButton");
        // ButtonPlay on the pause panel loads Scene1 from the level that Playbutton opened.
        Assert.StartsWith("Scene1 ", Do("click ButtonPlay"));
    }

    [Fact]
    public void PassedPanelButtons()
    {
        Play();
        MISSITIONMANAGER.missionnumber = 8;
        MISSITIONMANAGER.enemykilled = 2;
        Assert.Contains("Scene1 timeScale=0 panels=BriefPanel ", Do("click NextButton"));
        // NextButton raises missionnumber from 8 to 9, zeroes the kill count and reloads Scene1.
        Assert.Equal(9, MISSITIONMANAGER.missionnumber);
        Assert.Equal(0, MISSITIONMANAGER.enemykilled);
        Play();
        // With the passed panel hidden, the same click leaves the level running on the HUD.
        Assert.Contains("timeScale=1 panels=HUDPanel ", Do("click NextButton"));
        Get<dfPanel>("PassedPanel").IsVisible = true;
        Assert.Contains("Scene1 timeScale=0 panels=BriefPanel ", Do("click RestartButton"));
        Get<dfPanel>("PassedPanel").IsVisible = true;
        Assert.StartsWith("MainMenu ", Do("click MenuButton"));
    }

    [Fact]
    public void FailedPanelButtons()
    {
        Play();
        Do("click Fire");
        (MISSITIONMANAGER.hasPassed, MISSITIONMANAGER.booli, MISSITIONMANAGER.bulletfired) = (true, true, 1);
        Get<dfPanel>("FailedPanel").IsVisible = true;
        Do("click RestartButton");
        Assert.False(MISSITIONMANAGER.hasPassed || MISSITIONMANAGER.booli);
        Assert.Equal(0, MISSITIONMANAGER.bulletfired);
        Assert.Contains("Scene1 timeScale=1 panels=HUDPanel ", Do("click Play2Button"));
        Assert.StartsWith("MainMenu ", Do("click Menu1Button"));
    }

    [Fact]
    public void SupportedUnityAdsShowOnThePanels()
    {
        Advertisement.isSupported = true;
        try
        {
            Play();
            Do("click PauseButton");
            Do("click RestartButton");
            Assert.DoesNotContain("Unity ad shown", Log);
            Play();
            Do("click PauseButton");
            Do("click MenuButton");
            // Log holds the printed output. The stub ad prints only on the menu path, not on
            // restart.
            Assert.Contains("Unity ad shown", Log);
        }
        finally
        {
            // isSupported is static and must be reset so that later tests see unsupported ads
            // again.
            Advertisement.isSupported = false;
        }
    }
}
