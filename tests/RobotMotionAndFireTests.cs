/*
 * Checks a spawned robot's walking, firing and turret turning through its controls, the animator
 * it drives and the transforms under it. The constructor starts a battle and registers a fire
 * button for usual shells, which the firing test reads its reload start from. Helpers find the
 * robot's animator and the transform of its visual controller.
 */
using System.Linq;
using System.Reflection;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move;
using Assets.Scripts.Battle.VehicleControllers;
using Battle.VehicleControllers;
using UnityEngine;
using Xunit;

public class RobotMotionAndFireTests : SceneTest
{
    public RobotMotionAndFireTests()
    {
        RobotFixture.NewBattle();
        BattleGUI.FireButtons[GunShellInfo.ShellType.Usual] = new FireButton();
    }

    private static Animator AnimatorOf(RobotController robot) => robot.GetComponentInChildren<Animator>();

    /// <summary>
    /// The visual controller sits on Visual, so this is the transform the walk turns.
    /// </summary>
    private static Transform BodyOf(RobotController robot) => robot.GetComponentInChildren<BaseMonoRobotVisualController>().transform;

    [Fact]
    public void MoveWalksTheBodyAlongTheCameraAxes()
    {
        var robot = RobotFixture.Spawn(1);
        robot.XAxisControl = 1;
        EngineHost.RunSeconds(1);

        // 10 m/s over the walk animation's 5 m/s, within the borders; the body turned at 180 degrees a second.
        Assert.Equal(1, AnimatorOf(robot).GetInteger("Walk"));
        Assert.Equal(2f, AnimatorOf(robot).GetFloat("WalkSpeed"));
        Assert.True(BodyOf(robot).forward == Vector3.right, BodyOf(robot).forward.ToString());

        robot.MaxSpeed = 7.5f;
        EngineHost.Frame();
        // WalkSpeed follows MaxSpeed within one frame: 7.5 over the table's 5 gives 1.5.
        Assert.Equal(1.5f, AnimatorOf(robot).GetFloat("WalkSpeed"));

        robot.LegMoveSystemIsOn = false;
        EngineHost.Frame();
        // Turning the leg system off drops Walk to 0 even though the axis is still held.
        Assert.Equal(0, AnimatorOf(robot).GetInteger("Walk"));
    }

    [Fact]
    public void PrimaryFireShootsTheHandsInTurnUntilTheWeaponOverheats()
    {
        var robot = RobotFixture.Spawn(1);
        // At 0.3 heat per shot, three shots fit and the fourth is expected to be refused.
        Inspector.Set(robot, "gunHeatPerShot", 0.3f);
        EngineHost.Frame();

        Assert.Equal(new[] { true, true, true, false }, new[] { robot.PrimaryFire(), robot.PrimaryFire(), robot.PrimaryFire(), robot.PrimaryFire() });
        // The refused fourth shot fires no trigger, and the hands alternate starting from the
        // left.
        Assert.Equal(new[] { "Fire_Big_L", "Fire_Big_R", "Fire_Big_L" }, AnimatorOf(robot).FiredTriggers);
        // Reloading is expected to start in the same frame as the shots.
        Assert.Equal(Time.time, BattleGUI.FireButtons[robot.DefaultShellType].ReloadingStartTime);

        // It cools by 0.2 a second.
        EngineHost.RunSeconds(1.5f);
        // 1.5 s at 0.2 a second removes 0.3 heat, one shot's worth, so firing resumes.
        Assert.True(robot.PrimaryFire());
    }

    [Fact]
    public void HandsChangeAfterTheStreakOrWhenOnlyTheOtherHandSeesTheTarget()
    {
        var robot = RobotFixture.Spawn(1);
        // With a streak of two, the first five shots go L, R, R, L, L.
        Inspector.Set(robot, "_shootOneHandStreakLength", 2);
        for (int i = 0; i < 5; i++)
        {
            robot.PrimaryFire();
        }

        // The player aims at a robot 20 m ahead; a post stands between it and the right hand only.
        var target = RobotFixture.Spawn(2, new PhotonPlayer(2, false));
        target.transform.position = new Vector3(0, 0, 20);
        var post = new GameObject("Post").AddComponent<BoxCollider>();
        post.transform.position = new Vector3(1.2f, 2, 5);
        // The post spans x 0.7 to 1.7 at 5 ahead. It lies across the line from the right hand (x
        // 1.5) to the target but not the line from the left hand (x -1.5).
        post.size = new Vector3(1, 4, 1);
        // aimingController is a private field of the VehicleController base, so it is read by
        // reflection.
        var aiming = (AimingController)typeof(VehicleController).GetField("aimingController", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(robot);
        aiming.Target = target;
        robot.PrimaryFire();
        post.enabled = false;
        // The sixth shot would switch to the right hand, but only the left hand sees the target,
        // so it stays L. With the post disabled, the seventh shot goes R.
        robot.PrimaryFire();

        // Substring(9) drops the nine-character "Fire_Big_" prefix.
        Assert.Equal(new[] { "L", "R", "R", "L", "L", "L", "R" }, AnimatorOf(robot).FiredTriggers.Select(t => t.Substring(9)));
    }

    [Fact]
    public void TurretAxisTurnsTheCameraRootAndTheSpineFollowsAtItsBoundSpeed()
    {
        var robot = RobotFixture.Spawn(1);
        robot.TurretAxisControl = 0.5f;
        EngineHost.Frame();
        // The axis is held for a single frame only.
        robot.TurretAxisControl = 0;

        // 90 degrees of camera in one frame; the spine turns 180 degrees a second (100% of the camera's speed).
        Assert.Equal(90f, robot.CameraInModelLookDirection.localEulerAngles.y, 1);
        // 3.6 is 180 degrees a second over one 0.02 s frame.
        Assert.Equal(3.6f, robot.Turret.localEulerAngles.y, 1);
        EngineHost.RunSeconds(1);
        Assert.Equal(90f, robot.Turret.localEulerAngles.y, 1);
    }
}
