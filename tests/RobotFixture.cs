/*
 * Builds a robot prefab in code with the body, visual, logic and effect parts the robot controller
 * reads, and resets the static battle state that robots spawn into. NewBattle clears the vehicle
 * list and the local vehicle, goes offline and makes the battle camera. Spawn then builds a
 * prefab, lets a caller add parts, copies it and runs the network instantiate callback to
 * completion, so the robot is ready when returned. Effect and Sound supply short particle and
 * audio assets for the robot's fields.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move;
using Battle.VehicleControllers;
using ShaderAnimation;
using UnityEngine;

// The robot's prefab as the editor builds it, and the battle it spawns into.
public static class RobotFixture
{
    /// <summary>
    /// The robot's hit mask is built from this layer, and NewBattle names it Terrain.
    /// </summary>
    public const int TerrainLayer = 8;

    /// <summary>
    /// Half a second of mono audio, 22050 samples at 44100 Hz, used here for all three of the
    /// robot's sounds.
    /// </summary>
    public static readonly AudioClip Sound = AudioClip.Create("Sound", 22050, 1, 44100, false);

    /// <summary>
    /// Clears statics left by other tests before a robot spawns: the vehicle list, the local
    /// vehicle, the connection flag and clip mode. Returns the camera, though the callers here
    /// ignore it.
    /// </summary>
    public static BattleCamera NewBattle()
    {
        BattleController.allVehicles.Clear();
        BattleController.MyVehicle = null;
        PhotonNetwork.connected = false;
        ClipMaker.ClipMakerData.TempData.ActiveClipMode = false;
        LayerMask.NameLayerByHost(TerrainLayer, "Terrain");
        return new GameObject("BattleCamera").AddComponent<BattleCamera>();
    }

    // As the network makes it, from the prefab with the parts build adds; the owner defaults to this client.
    public static T Spawn<T>(int playerId, PhotonPlayer owner = null, System.Action<GameObject> build = null) where T : RobotController
    {
        var prefab = Prefab<T>(playerId);
        // build runs on the prefab before Instantiate, so the parts it adds are copied along with
        // the rest.
        build?.Invoke(prefab);
        var robot = Object.Instantiate(prefab).GetComponent<T>();
        // Wait blocks until the instantiate task finishes, so the caller gets a robot whose setup
        // has completed.
        robot.OnPhotonInstantiate(new PhotonMessageInfo(owner ?? PhotonNetwork.player)).Wait();
        return robot;
    }

    public static RobotController Spawn(int playerId, PhotonPlayer owner = null)
    {
        return Spawn<RobotController>(playerId, owner);
    }

    /// <summary>
    /// Builds the hierarchy Robot with Body (mesh, bone chain, turret), Visual (animator, spine and
    /// hand shot points) and Logic (CameraRoot with CameraPoint). It then adds T and wires these
    /// parts into its fields by name. playerId is also used as the team id, so different ids put
    /// robots on different teams.
    /// </summary>
    public static GameObject Prefab<T>(int playerId) where T : RobotController
    {
        var root = EngineHost.CreatePrefab("Robot");
        root.AddComponent<Rigidbody>();
        root.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);

        var body = Child(root, "Body");
        var mesh = body.AddComponent<MeshFilter>();
        // The mesh has no geometry, only bounds 2 wide, 4 tall and 3 deep, centred 2 up.
        mesh.sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0, 2, 0), new Vector3(2, 4, 3)) };
        var renderer = body.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = new Material(Shader.Find("Standard"));
        Child(Child(Child(Child(body, "Pelvis"), "SpineUP"), "SpineAnim"), "FX_Point_Head");
        Child(Child(body, "Turret"), "CannonEnd", new Vector3(0, 3, 1));

        var visual = Child(root, "Visual");
        visual.AddComponent<SphereCollider>().radius = 2;
        var animator = visual.AddComponent<StandartRobotAnimator>();
        Inspector.Set(animator, "MainAnimator", visual.AddComponent<Animator>());
        // The spine sits 2 up. The hands sit 1.5 to each side of it and 1 forward, which lets the
        // hand-swap test's post block only the right hand.
        var spine = Child(visual, "Spine", new Vector3(0, 2, 0));
        var visualController = visual.AddComponent<BaseMonoRobotVisualController>();
        Set(visualController, "_robotAnimator", animator, "_spine", spine.transform,
            "_weaponInRightHandShotPoint", Child(spine, "RightHand", new Vector3(1.5f, 0.5f, 1)).transform,
            "_weaponInLeftHandShotPoint", Child(spine, "LeftHand", new Vector3(-1.5f, 0.5f, 1)).transform);

        var logic = Child(root, "Logic").AddComponent<BaseMonoLogicHierarchy>();
        var cameraRoot = Child(logic.gameObject, "CameraRoot");

        // Sets up the spawn shader effect on the body renderer with one animated property, and
        // gives it empty rather than null arrays for sync infos and other calls.
        var effect = body.AddComponent<ShaderAnimationStandart>();
        effect._materialWithAnimatedShader = new Material(Shader.Find("FX/Spawn"));
        effect._materialPropertyForSyncInfos = new MaterialPropertyInfo[0];
        effect._rendererForImpact = renderer;
        effect._propertysForAnimation = new[] { new MaterialPropertyAnimationSettings { InShaderName = "_Spawn" } };
        effect._otherShaderAnimationCallSettingses = new OtherShaderAnimationCallSettings[0];

        var speeds = ScriptableObject.CreateInstance<RobotsSpeedTable>();
        // There is one speed entry of 5 m/s. The motion test's WalkSpeed is the robot's speed over
        // this value, so 10 / 5 = 2.
        Inspector.Set(speeds, "_speeds", new[] { new RobotSpeedContainer { AnimationMetersPerSecond = 5 } });

        var robot = root.AddComponent<T>();
        robot.data = new VehicleData { playerId = playerId, teamId = playerId };
        // hitMask holds only the terrain layer, so bit 8 gives 256.
        Set(robot, "bodyMeshFilter", mesh, "hitMask", (LayerMask)(1 << TerrainLayer), "shotPrefab", Effect("Shot"), "hitPrefab", Effect("Hit"),
            "explosionPrefab", Effect("Explosion"), "shotSound", Sound, "blowSound", Sound, "PreDeathSound", Sound,
            "_shaderEffectPlayers", new ShaderAnimationBase[] { effect },
            "pointInHierarchyForCamera", Child(cameraRoot, "CameraPoint").transform,
            "pointInHierarchyCameraRootForRotation", cameraRoot.transform, "LogicHierarchy", logic,
            "RobotVisualController", visualController, "RobotsSpeeds", speeds, "RobotSpine", spine.transform,
            "RobotShotPoint", Child(spine, "ShotPoint").transform);
        return root;
    }

    /// <summary>
    /// Makes a non-looping particle prefab lasting 0.5 s, so effects made from it stop playing on
    /// their own.
    /// </summary>
    public static GameObject Effect(string name)
    {
        var prefab = EngineHost.CreatePrefab(name);
        var main = prefab.AddComponent<ParticleSystem>().main;
        main.loop = false;
        main.duration = 0.5f;
        return prefab;
    }

    /// <summary>
    /// Unlike the test classes' Child helpers, this one makes children with CreatePrefab and can
    /// place them at a local position.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, Vector3 localPosition = default)
    {
        var child = EngineHost.CreatePrefab(name);
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// Names and values alternate, so an odd count fails on the last name.
    /// </summary>
    private static void Set(object target, params object[] namesAndValues)
    {
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            Inspector.Set(target, (string)namesAndValues[i], namesAndValues[i + 1]);
        }
    }
}
