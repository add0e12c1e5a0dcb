/*
 * Adds the robot's camera sway, step effects and energy-block glow in AddParts, and runs the
 * camera movers and a weather point in Run. RobotScene.MakeRobot calls AddParts on the robot
 * template before it is instantiated, so the parts and field values set there are in every copy.
 * RobotScene.Run ends by calling Run with the spawned robot, which keeps the same time line. Set
 * writes alternating name and value pairs through Inspector.Set and returns its target, so a
 * library built by one Set can be a value in another.
 */
using System;
using System.Linq;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.AnimationEvents;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController.Steps;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.LogicHierarchy.Synchronisation;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds;
using Battle.VehicleControllers;
using Bodykits;
using UnityEngine;

// The robot's camera sway, footsteps and energy glow, and a weather point on it.
public static class RobotEffectsScene
{
    // On the robot's prefab, as the editor sets them.
    public static void AddParts(GameObject robot)
    {
        // Desert is also the map of the special step effects container given below.
        GameManager.CurrentMap = GameManager.MapId.Desert;
        var vehicle = robot.GetComponent<RobotController>();
        // Small is the class whose _smallSteps clips StepSoundLibrary returns, and this library
        // fills only that list.
        vehicle.VehicleClass = VehicleClass.Small;
        // This path exists only because MakeRobot creates Logic and its Camera root before it
        // calls AddParts.
        var root = robot.transform.Find("Logic/Camera root");
        // SendMessage calls OnValidate on every component of the Sway object, the way an editor
        // change would, after its fields are written.
        Set(Part("Sway", root).AddComponent<MonoTransformShiftBasedOnTargetTransformAndVelocity>(), "_robotCameraMainRoot", root,
            "_directOrigin", TransformAndDirectionFunctions.Direct.right, "_shiftDirect", Vector3.up, "_moveFrame", new Vector2(1, 1)).gameObject.SendMessage("OnValidate");
        // The dust object has no parent and is used both as the step effect and as the after-step
        // effect.
        var dust = Part("Dust", null).AddComponent<ParticleSystem>().gameObject;
        // vehicle.blowSound must already be set, which MakeRobot does before it calls AddParts.
        // Both legs are new parts directly under the robot.
        Set(robot.AddComponent<AnimationStepEventListener>(),
            "_stepSoundLibrary", Set(ScriptableObject.CreateInstance<StepSoundLibrary>(), "_smallSteps", new[] { vehicle.blowSound }),
            "_stepEffectsLibrary", Set(ScriptableObject.CreateInstance<StepVisualEffectsLibrary>(), "_specialSptepEffectsForMaps",
                new[] { new StepVisualEffectsContainerForSpecialMap { Map = GameManager.MapId.Desert, SmallStep = dust, SmallAfterStep = dust } }),
            "LegBases", new[] { Part("Left leg", robot.transform).transform, Part("Right leg", robot.transform).transform }).gameObject.SendMessage("OnValidate");
        vehicle.BodykitController = Set(robot.AddComponent<BodykitController>(), "_blocksKitContainer",
            Set(new BlocksKitContainer(), "_kits", new[] { new BlocksKit { blockInCenter = EnergyBlockType.BigBlue } }));
        var blocks = Part("Blocks", robot.transform).AddComponent<MeshRenderer>();
        // Material order matters: index 1 is the Energy one, and Run reads _RimMult from it.
        blocks.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Energy")) };
        Set(robot.AddComponent<EnergyBlockEffctController>(), "_energyBlockEffectSettings", ScriptableObject.CreateInstance<EnergyBlockEffectSettings>(),
            "_vehicle", vehicle, "_meshRenderersForFinding", new[] { blocks });
    }

    // The camera's movers and the weather, after the robot scene's walk and hit.
    public static void Run(RobotController robot)
    {
        // root is the camera's grandparent. Run's Find of "Camera point" and its search for the
        // sway only succeed when that grandparent is the robot's Camera root.
        var (camera, root) = (BattleCamera.Instance.gameObject, BattleCamera.Instance.transform.parent.parent);
        var obstacle = Set(camera.AddComponent<ObstacleMoveAlongAxis>(), "_standartPointOnAxis", root, "_forwardPointOnAxis", root.Find("Camera point"));
        // The LateUpdate caller gets the obstacle mover and every sway shift found under root,
        // including the one AddParts put there.
        Set(camera.AddComponent<CameraMoversLateUpdateCaller>(), "_obstacleMove", obstacle,
            "_shiftsBasedOnVelocity", root.GetComponentsInChildren<MonoTransformShiftBasedOnTargetTransformAndVelocity>());
        var weather = Part("Weather", null);
        weather.AddComponent<PositionSynchroniser>();
        Set(weather.AddComponent<PointForWeatherEffectsController>(), "_effectsForPlay", new[] { Part("Snow", weather.transform).AddComponent<ParticleSystem>() });
        // Instantiate copies the weather point together with its Snow child, and the snow that is
        // reported is the copy's. The original stays in the scene as well.
        var snow = UnityEngine.Object.Instantiate(weather).GetComponentInChildren<ParticleSystem>();

        // The robot moves along its Y control for 0.3 s before the step events, so the sway has
        // movement to respond to.
        robot.YAxisControl = 1;
        EngineHost.RunSeconds(0.3f);
        // SendMessage reaches every component on the robot's root object, including the
        // AnimationStepEventListener that AddParts added.
        robot.gameObject.SendMessage("FootStepAnimEvent", 1);
        robot.gameObject.SendMessage("AfterFootStepAnimEvent", 0);
        // The steps listed are the parent names of the playing particle systems below the robot.
        Console.WriteLine("Effects: camera sway {0:0.00} up, energy glow {1:0.00}, steps of {2}; snow playing {3} at {4}", root.Find("Sway").localPosition.y,
            robot.transform.Find("Blocks").GetComponent<MeshRenderer>().materials[1].GetFloat("_RimMult"),
            string.Join(" and ", robot.GetComponentsInChildren<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.transform.parent.name)), snow.isPlaying, snow.transform.position);
    }

    private static GameObject Part(string name, Transform parent)
    {
        // SetParent with false keeps the part's local position, rotation and scale under the new
        // parent. A null parent leaves the part at the scene root.
        var part = EngineHost.CreatePrefab(name);
        part.transform.SetParent(parent, false);
        return part;
    }

    /// <summary>
    /// namesAndValues must hold an even count, with a field name at each even index and its value
    /// right after it.
    /// </summary>
    private static T Set<T>(T target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            Inspector.Set(target, (string)namesAndValues[i], namesAndValues[i + 1]);
        }
        return target;
    }
}
