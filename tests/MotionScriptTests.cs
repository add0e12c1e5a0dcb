/*
 * Checks the motion scripts frame by frame. Each test places an object, runs EngineHost time, and
 * compares the resulting transform or Rigidbody state. Near accepts up to 1e-3 of distance between
 * expected and actual positions.
 */
using UnityEngine;
using Xunit;

public class MotionScriptTests : SceneTest
{
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-3f, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void MovePositionMovesBySpeedTimesFrameTime()
    {
        var mover = Fx.Add<test_MovePosition>("mover", new Vector3(1, 0, 0));
        mover.speed = new Vector3(0, 2, -4);

        // (0, 2, -4) per second for 0.5 s moves the object by (0, 1, -2) from (1, 0, 0), giving
        // (1, 1, -2).
        EngineHost.RunSeconds(0.5f);

        Near(new Vector3(1, 1, -2), mover.transform.position);
    }

    [Fact]
    public void SpinningMachineGunsTurnAboutTheirOwnAxes()
    {
        var body = new GameObject("body");
        body.transform.rotation = Quaternion.Euler(0, 0, 90);
        var guns = Fx.Add<test_SpinningMachineGuns>("guns");
        // With worldPositionStays false, the guns keep an identity local rotation under the rolled
        // body. 90 degrees per second for 0.5 s gives 45 degrees about local y, and only
        // localEulerAngles is checked, so the body's 90 degree roll must not show up.
        guns.transform.SetParent(body.transform, false);
        guns.speed = new Vector3(0, 90, 0);

        EngineHost.RunSeconds(0.5f);

        Near(new Vector3(0, 45, 0), guns.transform.localEulerAngles);
    }

    [Fact]
    public void ForcePushesAlongMinusZAndTheBodyGoesOnItsFirstCollision()
    {
        var missile = Fx.Add<Rigidbody>("missile");
        missile.useGravity = false;
        var script = missile.gameObject.AddComponent<test_force>();

        EngineHost.Frame();
        Near(new Vector3(0, 0, -20), missile.velocity);
        Assert.True(missile.transform.position.z < 0);

        // Right after the collision message the script still exists. It is gone, together with its
        // object, only after the next frame, because Unity's Destroy takes effect at the end of
        // the frame.
        missile.gameObject.SendMessage("OnCollisionEnter", new Collision());
        Assert.True(script != null);
        EngineHost.Frame();
        Assert.True(script == null && missile.gameObject == null);
    }

    [Fact]
    public void ShieldStaysOnTheRobotPlusOffsetWithoutTurning()
    {
        var robot = new GameObject("robot");
        robot.transform.rotation = Quaternion.Euler(0, 90, 0);
        var shield = Fx.Add<FX_Shield_Kostyl>("shield");
        shield.transform.rotation = Quaternion.Euler(30, 0, 0);
        shield.Robot = robot;
        shield.PositionShield = new Vector3(0, 1, 2);

        robot.transform.position = new Vector3(5, 0, 5);
        EngineHost.Frame();

        // The offset is added without rotation even though the robot faces 90 degrees: (5, 0, 5) +
        // (0, 1, 2) = (5, 1, 7), whereas a rotated offset would give (7, 1, 5). The shield's own
        // 30 degree tilt is reset to identity.
        Near(new Vector3(5, 1, 7), shield.transform.position);
        Assert.True(shield.transform.rotation == Quaternion.identity);
    }

    [Fact]
    public void WigglesShakeWhileCalledAndRestAfter()
    {
        var wiggles = Fx.Add<WigglesEffect>("gun");
        EngineHost.RunSeconds(2);
        Assert.Equal(0, wiggles.transform.localPosition.z);

        wiggles.PlayEffect();
        float farthest = 0;
        for (int i = 0; i < 40; i++)
        {
            EngineHost.Frame();
            farthest = Mathf.Max(farthest, wiggles.transform.localPosition.z);
        }
        // Over the 40 frames after PlayEffect the largest z lies between 0.1 and 0.15. After
        // another 1.5 s it is back to exactly 0.
        Assert.InRange(farthest, 0.1f, 0.15f);

        EngineHost.RunSeconds(1.5f);
        Assert.Equal(0, wiggles.transform.localPosition.z);
    }
}
