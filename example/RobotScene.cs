/*
 * Spawns a robot the way the network would and drives it through a walk, a stop with a turret
 * turn, three shots and a hit, printing the results after each step. MakeRobot builds a template
 * hierarchy: a body mesh, a Visual part with the animator, spine and hand points, and a Logic part
 * with the camera root and camera point. It then lets RobotEffectsScene add its parts. Run
 * instantiates a copy of that template, waits for its spawn to finish, then changes controls and
 * advances the host's time. At the end it passes the robot to RobotEffectsScene.Run.
 */
using System;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move;
using Battle.VehicleControllers;
using UnityEngine;

/// <summary>
/// Spawns the local player's robot as the network makes it, then walks, turns, fires and takes a hit.
/// </summary>
public static class RobotScene
{
    public static void Run()
    {
        // The battle camera exists before the spawn, and the print after the spawn reads the
        // parent it was put under.
        new GameObject("Battle camera").AddComponent<BattleCamera>();
        var robot = UnityEngine.Object.Instantiate(MakeRobot()).GetComponent<RobotController>();
        // Wait blocks until the async spawn has finished, so the reads below see a fully set up
        // robot.
        robot.OnPhotonInstantiate(new PhotonMessageInfo(PhotonNetwork.player)).Wait();
        var animator = robot.GetComponentInChildren<Animator>();
        Console.WriteLine("Robot: spawned, main {0}, armour {1}, camera under {2}", BattleController.MyVehicle == robot, robot.Armor, BattleCamera.Instance.transform.parent.name);

        robot.XAxisControl = 1;
        EngineHost.RunSeconds(0.5f);
        // The animator lives on Visual, and Visual's forward shows where the body turned for the
        // walk.
        Console.WriteLine("Robot: walking right, Walk {0} at speed {1}, facing {2}", animator.GetInteger("Walk"), animator.GetFloat("WalkSpeed"), robot.transform.Find("Visual").forward);

        robot.XAxisControl = 0;
        robot.TurretAxisControl = 0.05f;
        // The turret turns for 10 frames and is then zeroed. The camera direction is read after
        // that.
        EngineHost.RunFrames(10);
        robot.TurretAxisControl = 0;
        Console.WriteLine("Robot: stopped (Walk {0}), camera turned to {1}", animator.GetInteger("Walk"), robot.CameraInModelLookDirection.forward);

        // All three shots are fired in the same frame, with no time between them.
        for (int i = 0; i < 3; i++)
        {
            robot.PrimaryFire();
        }
        Console.WriteLine("Robot: fired with {0}", string.Join(", ", animator.FiredTriggers));

        // The event carries this robot's player id, which MakeRobot set to 1.
        Dispatcher.Send(EventId.TankTakesDamage, new EventInfo_U(robot.data.playerId, 40, 2, 0, 1, Vector3.up));
        Console.WriteLine("Robot: hit, armour {0}", robot.Armor);
        RobotEffectsScene.Run(robot);
    }

    private static GameObject MakeRobot()
    {
        // The template stays in the scene, and Run works on an instantiated copy of it.
        var robot = EngineHost.CreatePrefab("Robot");
        // No ground under this scene's robot: it stands where it spawns.
        robot.AddComponent<Rigidbody>().useGravity = false;
        robot.AddComponent<BoxCollider>();
        var body = Part("Body", robot).AddComponent<MeshFilter>();
        // The bounds are centred 1 up with size 2 by 2 by 3, so they span y from 0 to 2 and z from
        // -1.5 to 1.5.
        body.sharedMesh = new Mesh { bounds = new Bounds(Vector3.up, new Vector3(2, 2, 3)) };
        var visual = Part("Visual", robot);
        var animator = visual.AddComponent<StandartRobotAnimator>();
        Inspector.Set(animator, "MainAnimator", visual.AddComponent<Animator>());
        var spine = Part("Spine", visual).transform;
        var view = visual.AddComponent<BaseMonoRobotVisualController>();
        Inspector.Set(view, "_robotAnimator", animator);
        Inspector.Set(view, "_spine", spine);
        Inspector.Set(view, "_weaponInRightHandShotPoint", Part("Right hand", spine.gameObject).transform);
        Inspector.Set(view, "_weaponInLeftHandShotPoint", Part("Left hand", spine.gameObject).transform);
        var logic = Part("Logic", robot).AddComponent<BaseMonoLogicHierarchy>();
        var cameraRoot = Part("Camera root", logic.gameObject).transform;
        var speeds = ScriptableObject.CreateInstance<RobotsSpeedTable>();
        // The visual controller divides the move speed by this 5, so 5 m/s plays the walk at speed
        // 1 and 2.5 m/s at 0.5, before the clamp.
        Inspector.Set(speeds, "_speeds", new[] { new RobotSpeedContainer { AnimationMetersPerSecond = 5 } });

        var controller = robot.AddComponent<RobotController>();
        controller.data.playerId = 1;
        // 22050 samples, 1 channel, at 44100 Hz make a clip of 0.5 s. The step sound library in
        // AddParts reads this clip.
        controller.blowSound = AudioClip.Create("Blow", 22050, 1, 44100, false);
        Inspector.Set(controller, "bodyMeshFilter", body);
        Inspector.Set(controller, "RobotVisualController", view);
        Inspector.Set(controller, "LogicHierarchy", logic);
        Inspector.Set(controller, "RobotsSpeeds", speeds);
        Inspector.Set(controller, "RobotSpine", spine);
        Inspector.Set(controller, "pointInHierarchyCameraRootForRotation", cameraRoot);
        Inspector.Set(controller, "pointInHierarchyForCamera", Part("Camera point", cameraRoot.gameObject).transform);
        // AddParts must come last, because it finds Logic/Camera root and reads blowSound.
        RobotEffectsScene.AddParts(robot);
        return robot;
    }

    /// <summary>
    /// With false, the part keeps its local values under the parent.
    /// </summary>
    private static GameObject Part(string name, GameObject parent)
    {
        var part = EngineHost.CreatePrefab(name);
        part.transform.SetParent(parent.transform, false);
        return part;
    }
}
