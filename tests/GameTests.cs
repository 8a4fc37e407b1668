/*
 * Exercises the game scene: pausing from the keyboard and the pause menu's buttons, map segments
 * and their fog following the boulder, the choice of respawn points, spawn point offsets with
 * their powerups, who holds the push, and the camera's follow and zoom. Each test loads scene 1
 * through the base's Load, moves objects or presses keys, runs frames, and then reads the
 * components' fields and the static state of PauseMenuHandler and PushModeManager.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : SceneTest
{
    /// <summary>
    /// A segment is taken to be the parent of a player spawn point, so a segment holding two such
    /// points would be listed twice.
    /// </summary>
    static Transform[] Segments() => Object.FindObjectsOfType<PlayerSpawnPoint>().Select(point => point.transform.parent).ToArray();

    /// <summary>
    /// Only direct children of the segment count as its fog; a renderer nested deeper is not found.
    /// </summary>
    static MeshRenderer[] FogOf(Transform segment) => Object.FindObjectsOfType<MeshRenderer>().Where(fog => fog.transform.parent == segment).ToArray();

    [Fact]
    public void EscapePausesAndTheMenuRestartsOrGoesHomeUnpaused()
    {
        Load(1);
        Escape();
        // The first Escape pauses with the time scale at 0, and the second below resumes with it
        // back at 1.
        Assert.True(PauseMenuHandler.GameIsPaused && Find<PauseMenuHandler>().InGameMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Escape();
        Assert.False(PauseMenuHandler.GameIsPaused || Find<PauseMenuHandler>().InGameMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        foreach (string button in new[] { "Restart", "Home" })
        {
            // Each button is reached from a paused game, and the scene it loads must run unpaused
            // even though GameIsPaused is static and outlives the scene.
            Escape();
            Click(button);
            Assert.Equal(button == "Home" ? "MainMenu" : "Game", SceneManager.GetActiveScene().name);
            Assert.False(PauseMenuHandler.GameIsPaused);
            Assert.Equal(1f, Time.timeScale);
        }

        Load(1);
        // 600 frames of 1/60 s are 10 s, by which time the timer reports the game over and Escape
        // no longer pauses.
        Frames(600);
        Assert.True(Find<Timer>().isGameOver);
        Escape();
        Assert.False(PauseMenuHandler.GameIsPaused);
    }

    [Fact]
    public void SegmentsFollowTheBoulderWithTheirFog()
    {
        Load(1);
        Map map = Find<Map>();
        // With the boulder at y 100, two frames later the six segments stand 15 apart from y 60 to
        // 135; they are sorted because the find order is not fixed.
        Engine.Find("Boulder").transform.position = new Vector3(0f, 100f, -467f);
        Frames(2);
        Assert.Equal(new[] { 60f, 75f, 90f, 105f, 120f, 135f }, Segments().Select(segment => segment.position.y).OrderBy(y => y));
        Assert.Equal(map.segmentTransform * 4f, map.startArea.transform.position);
        Assert.All(Segments(), segment => Assert.Equal(3, FogOf(segment).Length));
    }

    [Fact]
    public void FogLayersDeepenAndThickenWithTheirIndex()
    {
        Load(1);
        Transform segment = Segments()[0];
        // Each layer gives its depth below the segment, rounded to 2 places, and its _minAlpha,
        // rounded to 4.
        var layers = FogOf(segment).Select(fog => (Math.Round(segment.position.y - fog.transform.position.y, 2), Math.Round(fog.material.GetFloat("_minAlpha"), 4)));
        // The depths are 7 and thirds of it, 14/3 ≈ 4.67 and 7/3 ≈ 2.33, while the minimum alpha
        // falls from 1 to 0.0576 to 0.0007.
        Assert.Equal(new[] { (7.0, 1.0), (4.67, 0.0576), (2.33, 0.0007) }, layers);
    }

    [Fact]
    public void PlayersAndTheBoulderRespawnAtTheNearestPointBelowItsTop()
    {
        Load(1);
        GameObject boulder = Engine.Find("Boulder");
        // Both expected points sit on markers at y 15: 16.2 is 1.2 above for the player and 17.4
        // is 2.4 above for the boulder, matching the offsets checked further down.
        boulder.transform.position = new Vector3(0f, 20f, -93f);
        Frames(1);
        Map map = Find<Map>();
        Vector3 player = map.GetRespawnPoint(Engine.Find("Player1"));
        // The point is compared as text with two decimals, so float rounding cannot fail the test.
        Assert.Equal("16.20 -70.00", $"{player.y:F2} {player.z:F2}");
        Near(new Vector3(0f, 17.4f, -75f), map.GetRespawnPoint(boulder));
    }

    [Fact]
    public void RespawnFallsBackToTheNearestPointAboveAndRefusesUntaggedObjects()
    {
        Load(1);
        Map map = Find<Map>();
        Vector3 player = map.GetRespawnPoint(Engine.Find("Player1"));
        // Right after loading, the chosen point is the one 1.2 above a marker at y 0 and z 0.
        Assert.Equal("1.20 0.00", $"{player.y:F2} {player.z:F2}");
        // Starting from the player's point shows that the zero below comes from the call itself.
        Vector3 untagged = player;
        // StartArea is neither player nor boulder, so the map prints an error and returns
        // Vector3.zero.
        Assert.Contains("Error", Output(() => untagged = map.GetRespawnPoint(Engine.Find("StartArea"))));
        Assert.Equal(Vector3.zero, untagged);
    }

    [Fact]
    public void SpawnPointsSitAboveTheirMarkersAndPowerupsSpawnThere()
    {
        Load(1);
        Frames(1);
        // Near compares the vectors' printed forms, so tiny float differences still pass.
        Assert.All(Object.FindObjectsOfType<PlayerSpawnPoint>(), point => Near(point.transform.position + new Vector3(0f, 1.2f, 0f), point.SpawnPoint));
        Assert.All(Object.FindObjectsOfType<BoulderSpawnPoint>(), point => Near(point.transform.position + new Vector3(0f, 2.4f, 0f), point.SpawnPoint));
        Assert.All(Object.FindObjectsOfType<PowerupSpawnPoint>(), point =>
        {
            Near(point.transform.position + new Vector3(0f, 1f, 0f), point.SpawnPoint);
            // Each powerup point holds exactly one spawned powerup, placed at its spawn point and
            // either the speed or the strength kind.
            Assert.Equal(1, point.transform.childCount);
            Transform powerup = point.transform.GetChild(0);
            Near(point.SpawnPoint, powerup.position);
            Assert.Contains(powerup.gameObject.name, new[] { "SpeedPowerup(Clone)", "StrengthPowerup(Clone)" });
        });
    }

    [Fact]
    public void OnePlayerPushesAndTheLastPusherIsKept()
    {
        Load(1);
        GameObject player1 = Engine.Find("Player1");
        // Entering sets the player's isPushing flag and makes it the current pusher; exiting
        // clears both but keeps it as LastPusher.
        PushModeManager.EnterPushMode(player1);
        Assert.True(player1.GetComponent<PlayerMovementController>().isPushing);
        Assert.Same(player1, PushModeManager.GetCurrentPusher());
        PushModeManager.ExitPushMode(player1);
        Assert.False(player1.GetComponent<PlayerMovementController>().isPushing);
        Assert.False(PushModeManager.IsSomeonePushing());
        Assert.Same(player1, PushModeManager.LastPusher);
    }

    [Fact]
    public void NoOtherPlayerTakesOrReleasesThePush()
    {
        Load(1);
        GameObject player1 = Engine.Find("Player1"), player2 = Engine.Find("Player2");
        PushModeManager.EnterPushMode(player1);
        // A second player is refused with a message naming the current pusher, and its exit call
        // does not release Player1's push.
        Assert.Contains("occupied by Player1", Output(() => PushModeManager.EnterPushMode(player2)));
        PushModeManager.ExitPushMode(player2);
        Assert.False(player2.GetComponent<PlayerMovementController>().isPushing);
        Assert.Same(player1, PushModeManager.GetCurrentPusher());
        Assert.Same(player1, PushModeManager.LastPusher);
    }

    [Fact]
    public void CameraMovesTowardTheTargetsAndZoomsOutNearTheEdge()
    {
        Load(1);
        MultipleTargetCamera targetCamera = Find<MultipleTargetCamera>();
        // Moving Player1 to x -40 pulls the targets' centre far to the left.
        Engine.Find("Player1").transform.position = new Vector3(-40f, 1f, 2f);
        Frames(1);
        // The targets' centre is now at x = -19
        Assert.InRange(targetCamera.transform.position.x, -18.9f, -0.01f);
        // One frame near the edge adds 0.1 to the start offset of 20.
        Assert.Equal(20.1f, targetCamera.offset.z);
    }

    [Fact]
    public void CameraHoldsBetweenTheZonesAndZoomsBackInOnlyToItsStart()
    {
        Load(1);
        MultipleTargetCamera targetCamera = Find<MultipleTargetCamera>();
        // An offset of 22 with Player1 at x -26, between the zones, stays unchanged for 10 frames.
        targetCamera.offset.z = 22f;
        Engine.Find("Player1").transform.position = new Vector3(-26f, 1f, 2f);
        Frames(10);
        Assert.Equal(22f, targetCamera.offset.z);
        Engine.Find("Player1").transform.position = new Vector3(-2f, 1f, 2f);
        // Back near the middle, 30 frames bring the offset down to its start value of 20 and no
        // further.
        Frames(30);
        Assert.Equal(20f, targetCamera.offset.z);
    }
}
