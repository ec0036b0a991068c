/*
 * Checks the game through Scene: the mouse, camera, face, tickle level and slap. xUnit makes a new
 * GameTests for each test, so each test builds its own Scene, whose constructor clears the
 * engine's static state. PlayLine steps 1/60 s a frame, so 60 frames are one second.
 */
using UnityEngine;
using Xunit;

// One class, so the tests share the engine's one scene in turn.
public class GameTests
{
    private readonly Scene scene = new Scene();

    private static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f) => Assert.InRange(Vector3.Distance(expected, actual), 0, within);

    /// <summary>
    /// Steps one frame at a time until the mouse is within 1 of the spot, with no limit on frames.
    /// </summary>
    private void WalkUntilNear()
    {
        while (scene.Distance > 1) scene.PlayLine("v=1");
    }

    [Fact]
    public void CrawlMovesOverTheBodyTurnsAndIdles()
    {
        scene.PlayLine("v=0.5");
        // One frame at v=0.5 moves .05, half of _moveSpeed .1, and settles 5.5 from the centre.
        Near(new Vector3(0, 5.5f, .05f), scene.Maus.transform.position);
        Assert.Equal("Maus_Crawling_Terror", scene.MausAnimator.state);
        scene.PlayLine("v=1 h=1");
        var forward = scene.Maus.transform.forward;
        // Atan2(x, z) is the heading in degrees; one frame at h=1 turns by _rotationSpeed, which
        // is 3.
        Assert.Equal(3, System.MathF.Atan2(forward.x, forward.z) * 180 / System.MathF.PI, 1);
        scene.PlayLine("30 v=1 h=1");
        var position = scene.Maus.transform.position;
        Assert.Equal(5.5f, Vector3.Distance(position, new Vector3()), 3);
        Near(position.normalized, scene.Maus.transform.rotation * new Vector3(0, 1, 0), .02f);
        forward = scene.Maus.transform.forward;
        // Backing up and turning in place are expected to leave position and heading as they were,
        // with the mouse idle.
        scene.PlayLine("v=-1 h=1");
        scene.PlayLine("h=1");
        Assert.Equal("Maus_Idle", scene.MausAnimator.state);
        Near(position, scene.Maus.transform.position);
        Near(forward, scene.Maus.transform.forward);
    }

    [Fact]
    public void CameraFollowsBehindTheMouse()
    {
        scene.PlayLine("40 v=1 h=0.5");
        var away = scene.Maus.transform.position.normalized;
        // The camera stays _playerDistance, 4, further out along the line from the centre and
        // looks back toward it.
        Near(scene.Maus.transform.position + away * 4, scene.Camera.transform.position);
        Near(-away, scene.Camera.transform.forward);
    }

    [Fact]
    public void TickleNearTheSpotRaisesLevelMarkerAndFaces()
    {
        scene.PlayLine("fire");
        Assert.Equal(0, scene.TickleLevel);
        WalkUntilNear();
        foreach (var face in new[] { "giggle", "laugh", "default" })
        {
            scene.PlayLine("fire");
            Assert.Equal(face, scene.Face.material.name);
        }
        // Three presses near the spot give 15, and the marker's scale follows the level over 100:
        // .15 here, 1 at 100.
        Assert.Equal(15, scene.TickleLevel);
        Assert.Equal(.15f, scene.Inside.localScale.z, 3);
        Assert.Equal("Maus_Tickling_Horror", scene.MausAnimator.state);
        for (var i = 0; i < 18; i++) scene.PlayLine("fire");
        Assert.Equal(100, scene.TickleLevel);
        Assert.Equal(1, scene.Inside.localScale.y, 3);
        Assert.Equal("laugh", scene.Face.material.name);
    }

    [Fact]
    public void TicklingHoldsIdleOffUntilTheClipEvent()
    {
        WalkUntilNear();
        scene.PlayLine("fire");
        // The clip event at 1 second ends tickling: 51 frames after the press (0.85 s) it still
        // plays, and after 66 frames (1.1 s) it has given way to idle.
        scene.PlayLine("50");
        Assert.Equal("Maus_Tickling_Horror", scene.MausAnimator.state);
        scene.PlayLine("15");
        Assert.Equal("Maus_Idle", scene.MausAnimator.state);
        scene.PlayLine("fire");
        scene.PlayLine("v=1");
        scene.PlayLine("");
        Assert.Equal("Maus_Idle", scene.MausAnimator.state);
    }

    [Fact]
    public void BobSlapsWhenTheMouseComesNear()
    {
        // A second spot, far from the mouse, must not start the near spot's slap again.
        var farSpot = new GameObject("FarSpot").AddComponent<TickleSpot>();
        farSpot.transform.position = new Vector3(0, -6, 0);
        Scene.Set(farSpot, "_player", scene.Maus, "_body", new GameObject("FarBody").AddComponent<SphereCollider>());
        WalkUntilNear();
        // Counted from arrival: at 0.5 s the shadow is at alpha .2 with the arm hidden, at about
        // 2.2 s the arm punches, and it stays shown until 21.3 s but is hidden by 22.3 s.
        scene.PlayLine("30");
        Assert.Equal(.2f, scene.Shadow.material.color.a, 3);
        Assert.False(scene.Arm.activeSelf);
        scene.PlayLine("100");
        Assert.True(scene.Arm.activeSelf);
        Assert.Equal("Arm_L_Rig|Arm_Action_Punch_Left_Start", scene.ArmAnimator.state);
        scene.PlayLine("1150");
        Assert.True(scene.Arm.activeSelf);
        scene.PlayLine("60");
        Assert.False(scene.Arm.activeSelf);
        while (scene.Distance <= 1) scene.PlayLine("v=1");
        WalkUntilNear();
        // On the first frame back within 1 of the spot, the shadow's alpha is 0.
        Assert.Equal(0, scene.Shadow.material.color.a);
    }

    [Fact]
    public void GoToStateSetsTheGameState()
    {
        Assert.Equal(GameManager.GameState.regular, scene.GameManager.currentState);
        scene.GameManager.GoToState(GameManager.GameState.tickle);
        Assert.Equal(GameManager.GameState.tickle, scene.GameManager.currentState);
    }
}
