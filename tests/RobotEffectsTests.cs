/*
 * Spawns robots with effect components added to their prefab and checks what those effects do in a
 * battle on the desert map at high graphics quality. The effects covered are camera sway from
 * sideways movement, footstep particles and sounds, vehicle class lookup, weather that follows the
 * local robot, and the energy-block glow after hits. The constructor sets the quality, map and
 * camera shift coefficient that the expected numbers depend on. Each test adds its parts through
 * Spawn's build callback, so they exist before the prefab is copied and the robot is set up, and
 * then drives time through EngineHost.
 */
using System.Linq;
using System.Reflection;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.AnimationEvents;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController.Steps;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.LogicHierarchy.Synchronisation;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds;
using Battle.VehicleControllers;
using Bodykits;
using UnityEngine;
using Xunit;
using static Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects.TransformAndDirectionFunctions;
using static Bodykits.EnergyBlockType;
using static RobotFixture;

public class RobotEffectsTests : SceneTest
{
    public RobotEffectsTests()
    {
        // NewBattle runs after the SceneTest base constructor has reset the engine host, so the
        // static battle state and the camera are fresh for each test.
        NewBattle();
        Settings.GraphicsLevel = EffectQualitySettings.GraphicQualities.highQuality;
        GameManager.CurrentMap = GameManager.MapId.Desert;
        // CameraSway's expected offsets assume this 0.5 scale on camera shifts.
        BattleSettings.Instance.CoeffForBattleCameraShifts = 0.5f;
    }

    /// <summary>
    /// Every robot here is player 1, which is the first argument Hit sends. build edits the prefab
    /// before it is copied.
    /// </summary>
    private static RobotController Spawn(System.Action<GameObject> build = null, PhotonPlayer owner = null) =>
        RobotFixture.Spawn<RobotController>(1, owner, build);

    /// <summary>
    /// Makes a plain GameObject, unlike the fixture's helper. Passing false keeps the child's local
    /// transform at identity under the parent instead of preserving its world placement.
    /// </summary>
    private static GameObject Child(Component parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// Names and values alternate and are set in order, so an odd count would index past the end on
    /// the last name. Returns the target so a call can chain into SendMessage.
    /// </summary>
    private static T Set<T>(T target, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            Inspector.Set(target, (string)pairs[i], pairs[i + 1]);
        }
        return target;
    }

    [Fact]
    public void CameraSway()
    {
        // The sway component goes under CameraRoot, so after spawning it is found by name under
        // the camera's root.
        var robot = Spawn(prefab =>
        {
            var root = prefab.transform.Find("Logic/CameraRoot");
            Set(Child(root, "Sway").AddComponent<MonoTransformShiftBasedOnTargetTransformAndVelocity>(), "_robotCameraMainRoot", root,
                "_directOrigin", Direct.right, "_directForNormal", Direct.right, "_rotationDirect", Direct.up, "_smoothTime", 0f,
                "_shiftDirect", Vector3.up, "_moveFrame", new Vector2(1, 2), "RotationFrame", new Vector2(10, 10), "PointForRotation", root.Find("CameraPoint"))
                .gameObject.SendMessage("OnValidate");
        });
        // The battle camera sits two levels under the copied CameraRoot, so parent.parent reaches
        // the root that holds Sway and CameraPoint.
        var (camera, cameraRoot) = (BattleCamera.Instance, BattleCamera.Instance.transform.parent.parent);
        var sway = cameraRoot.Find("Sway");
        var obstacle = camera.gameObject.AddComponent<ObstacleMoveAlongAxis>();
        obstacle.SetAxisTransforms(cameraRoot, cameraRoot.Find("CameraPoint"));
        // The late-update caller is handed the obstacle mover and the sway components. The last
        // assert expects the camera to end on the root's position.
        Set(camera.gameObject.AddComponent<CameraMoversLateUpdateCaller>(), "_obstacleMove", obstacle,
            "_shiftsBasedOnVelocity", sway.GetComponents<MonoTransformShiftBasedOnTargetTransformAndVelocity>());
        robot.XAxisControl = 1;
        EngineHost.RunFrames(5);

        // Shifts 1/12.5 .. 5/12.5 recorded; the one 4 back (0.16) applied at half.
        Assert.Equal(2 * 0.08f, sway.localPosition.y, 3);
        // A tilt of -0.8 degrees reads back as 359.2, because localEulerAngles returns angles in
        // the range 0 to 360.
        Assert.Equal(360 - 0.8f, cameraRoot.Find("CameraPoint").localEulerAngles.x, 2);
        Assert.True(cameraRoot.position == camera.transform.position);
    }

    // Two right steps and a left after-step: the sounds at the right leg.
    private static int Steps(out Transform legs)
    {
        var robot = Spawn(prefab =>
        {
            // Medium class makes the listener draw on MediumStep and MediumAfterStep, the only
            // effects set in the desert entry, and on the _mediumSteps sound list.
            prefab.GetComponent<RobotController>().VehicleClass = VehicleClass.Medium;
            var effects = Set(ScriptableObject.CreateInstance<StepVisualEffectsLibrary>(), "_specialSptepEffectsForMaps", new[] { new StepVisualEffectsContainerForSpecialMap
                { Map = GameManager.MapId.Desert, MediumStep = Effect("Step"), MediumAfterStep = Effect("AfterStep") } });
            var sounds = Set(ScriptableObject.CreateInstance<StepSoundLibrary>(), "_mediumSteps", new[] { Sound });
            // The right leg sits one unit to the side, so its position differs from the robot's
            // and the sound count below matches only sources at that leg.
            var right = Child(prefab.transform, "R").transform;
            right.localPosition = Vector3.right;
            Set(prefab.AddComponent<AnimationStepEventListener>(), "_stepEffectsLibrary", effects, "_stepSoundLibrary", sounds,
                "LegBases", new[] { Child(prefab.transform, "L").transform, right }).gameObject.SendMessage("OnValidate");
        });
        // Time passes before the events because the step effect has a cooldown. RobotPartTests
        // shows a freshly made player refusing a step five frames in.
        EngineHost.RunSeconds(0.3f);
        legs = robot.transform;
        // Both right steps arrive in the same frame, and Footsteps expects only one sound from
        // them.
        legs.gameObject.SendMessage("FootStepAnimEvent", 1);
        legs.gameObject.SendMessage("FootStepAnimEvent", 1);
        legs.gameObject.SendMessage("AfterFootStepAnimEvent", 0);
        var at = legs.Find("R").position;
        // The test measures step sounds by counting audio sources that are playing exactly at the
        // right leg.
        return Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying && s.transform.position == at);
    }

    [Fact]
    public void Footsteps()
    {
        Assert.Equal(1, Steps(out var legs));
        // Each playing particle system is named by its leg plus its own name. Instantiated copies
        // carry the "(Clone)" suffix, which gives RStep(Clone) for the right step and
        // LAfterStep(Clone) for the left after-step.
        var playing = legs.GetComponentsInChildren<ParticleSystem>().Where(p => p.isPlaying).Select(p => p.transform.parent.name + p.name);
        Assert.Equal(new[] { "RStep(Clone)", "LAfterStep(Clone)" }, playing);
    }

    [Fact]
    public void NoFootstepsBelowHighQuality()
    {
        // Medium quality is set before Steps spawns the robot. The test then expects no sounds and
        // no effect object under the right leg.
        Settings.GraphicsLevel = EffectQualitySettings.GraphicQualities.mediumQuality;
        Assert.Equal(0, Steps(out var legs));
        Assert.Equal(0, legs.Find("R").childCount);
    }

    [Fact]
    public void ClassFromVehicleOnValidate()
    {
        var robot = Spawn();
        // The part is parented to the robot. The test reads its class after OnValidate has run
        // with the robot set to Big and then to Small.
        var part = Child(robot, "Part").AddComponent<CompenentWitVehicleClassSpecification>();
        foreach (var vehicleClass in new[] { VehicleClass.Big, VehicleClass.Small })
        {
            robot.VehicleClass = vehicleClass;
            part.gameObject.SendMessage("OnValidate");
        }
        // This part has no robot above it, and the test expects it to be the source of the single
        // error log.
        new GameObject("Alone").AddComponent<CompenentWitVehicleClassSpecification>().gameObject.SendMessage("OnValidate");

        // The private _class field is read by reflection. It still holds Big after the Small pass,
        // so the first class found is expected to stay.
        Assert.Equal(VehicleClass.Big, part.GetType().GetField("_class", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(part));
        Assert.Single(EngineHost.Logs, l => l.type == LogType.Error);
    }

    [Fact]
    public void WeatherFollowsLocalRobot()
    {
        // Builds a weather point prefab with a position synchroniser and one rain particle system,
        // instantiates it, and returns the copy's rain, whose parent is the point.
        ParticleSystem Weather()
        {
            var point = EngineHost.CreatePrefab("Weather");
            point.AddComponent<PositionSynchroniser>();
            Set(point.AddComponent<PointForWeatherEffectsController>(), "_effectsForPlay", new[] { Child(point.transform, "Rain").AddComponent<ParticleSystem>() });
            return Object.Instantiate(point).GetComponentInChildren<ParticleSystem>();
        }
        // One weather point is made before the robot spawns and one after, so both orders of
        // creation are checked.
        var before = Weather();
        var robot = Spawn();
        var after = Weather();
        robot.transform.position = new Vector3(5, 0, 7);
        // One frame after the move, both rains are expected to be playing with their points on the
        // robot.
        EngineHost.Frame();

        Assert.All(new[] { before, after }, w => Assert.True(w.isPlaying && w.transform.parent.position == robot.transform.position));
    }

    /// <summary>
    /// Builds a robot whose bodykit matches decal 3 to a kit with the given center and side energy
    /// blocks. The Blocks renderer gets a Standard and a Glow material, and the glow fades by fade
    /// per second. Returns the Glow material read through materials[1], which is the renderer's own
    /// instance, so its _RimMult shows what the controller set.
    /// </summary>
    private static Material Glow(EnergyBlockType center, EnergyBlockType sides, float fade, out RobotController robot, PhotonPlayer owner = null)
    {
        robot = Spawn(prefab =>
        {
            var kits = Set(new BlocksKitContainer(), "_kits", new[] { new BlocksKit { decalId = 3, blockInCenter = center, blocksOnSides = sides } });
            var vehicle = prefab.GetComponent<RobotController>();
            vehicle.data.decalId = 3;
            vehicle.BodykitController = Set(prefab.AddComponent<BodykitController>(), "_blocksKitContainer", kits);
            Child(prefab.transform, "Blocks").AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Glow")) };
            var settings = Set(ScriptableObject.CreateInstance<EnergyBlockEffectSettings>(), "ParamExtinctionForSecond", fade);
            Set(prefab.AddComponent<EnergyBlockEffctController>(), "_energyBlockEffectSettings", settings, "_vehicle", vehicle);
        }, owner);
        robot.gameObject.SendMessage("OnValidate");
        return robot.transform.Find("Blocks").GetComponent<MeshRenderer>().materials[1];
    }

    /// <summary>
    /// The first argument, 1, is the spawned robot's player id. Only the damage varies between
    /// calls.
    /// </summary>
    private static void Hit(int damage) => Dispatcher.Send(EventId.TankTakesDamage, new EventInfo_U(1, damage, 2, 0, 1, Vector3.up));

    [Fact]
    public void EnergyGlowOnHit()
    {
        // A remote copy takes the armour its owner sent before the glow reads it.
        var glow = Glow(BigBlue, SmallBlue, 0.5f, out var robot, new PhotonPlayer(2, false));
        // This health change for player 1 is what sets the remote copy's armour to 60.
        Dispatcher.Send(EventId.TankHealthChanged, new EventInfo_II(1, 60));
        EngineHost.RunSeconds(0.2f);
        float shown = glow.GetFloat("_RimMult");
        // Two more seconds at 0.5 a second are expected to take the glow to about zero.
        EngineHost.RunSeconds(2f);

        Assert.Equal(60, robot.Armor);
        Assert.InRange(shown, 0.4f, 0.5f);
        Assert.InRange(glow.GetFloat("_RimMult"), 0f, 0.001f);
        Assert.Contains(EngineHost.Logs, l => l.message.EndsWith("Body"));
    }

    [Theory]
    [InlineData(None, None, 0f)]
    [InlineData(SmallBlue, None, 0.75f)]
    [InlineData(None, BigBlue, 0.85f)]
    [InlineData(BigBlue, BigBlue, 1f)]
    public void EnergyGlowLevels(EnergyBlockType center, EnergyBlockType sides, float coeff)
    {
        // A fade of 0 holds each level, so every step reads the level set by that hit.
        var glow = Glow(center, sides, 0f, out var robot);

        // Small hits add up to the top; 10-25% sets the middle, more the top; a gain clears.
        foreach (var (damage, level) in new[] { (5, 0.3f), (5, 0.6f), (5, 0.8f), (15, 0.5f), (30, 0.8f), (0, 0f) })
        {
            Hit(damage);
            if (damage == 0)
            {
                // The zero-damage step respawns the robot and resends its armour as a health
                // change. That gain is what clears the glow to 0.
                robot.Respawn(Vector3.zero, Quaternion.identity, true);
                Dispatcher.Send(EventId.TankHealthChanged, new EventInfo_II(1, robot.Armor));
            }
            EngineHost.RunSeconds(3f);
            // Expected values are the kit's coefficient times the level. With SmallBlue in the
            // center and no side blocks, the first 5-damage hit gives 0.75 × 0.3 = 0.225, and the
            // third stops at 0.75 × 0.8 = 0.6.
            Assert.Equal(coeff * level, glow.GetFloat("_RimMult"), 0.001f);
        }
    }
}
