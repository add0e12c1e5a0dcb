/*
 * Runs robots through a battle scene built with RobotFixture. The constructor sets up the battle
 * and camera with NewBattle and records five dispatcher events as "EventName int1" strings. Robots
 * come from Spawn, optionally owned by another network player, and tests drive them with axis
 * controls, Shoot, Hit and collisions. They then check registration, camera placement, animator
 * triggers, spawned effects, playing sounds, armor and the recorded events; the small helpers find
 * what a step left in the scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming;
using Assets.Common.InterfaceShare.SkillDispatch;
using Assets.Scripts.Battle.VehicleControllers;
using Battle.VehicleControllers;
using ShaderAnimation;
using UnityEngine;
using Xunit;
using static RobotFixture;

public class RobotCoreTests : SceneTest
{
    private readonly BattleCamera _camera;
    private readonly List<string> _events = new List<string>();

    public RobotCoreTests()
    {
        _camera = NewBattle();
        // Only these five ids are recorded, and in the tests here int1 carries the robot id, as in
        // "TankJoinedBattle 1".
        foreach (var id in new[] { EventId.TankJoinedBattle, EventId.MainTankAppeared, EventId.TankShotMissed, EventId.TankHealthChanged, EventId.TankKilled })
        {
            Dispatcher.Subscribe(id, (e, info) => _events.Add(e + " " + info.int1));
        }
    }

    /// <summary>
    /// Positions are compared with the stub's Vector3 ==, which treats points less than 1e-5 apart
    /// as equal.
    /// </summary>
    private static AudioSource[] Sounds(Vector3 at) =>
        Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.transform.position == at).ToArray();

    /// <summary>
    /// LastOrDefault picks the most recently spawned clone of the effect and gives null when none
    /// exists.
    /// </summary>
    private static GameObject Effect(string name) =>
        Object.FindObjectsOfType<ParticleSystem>().Select(p => p.gameObject).LastOrDefault(g => g.name == name + "(Clone)");

    /// <summary>
    /// This Near is stricter than the one in MotionScriptTests: it uses Vector3 == and so allows
    /// only about 1e-5.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) => Assert.True(expected == actual, expected + " != " + actual);

    private static Animator AnimatorOf(RobotController robot) => robot.GetComponentInChildren<Animator>();

    private static void Hit(int victimId, int damage) =>
        Dispatcher.Send(EventId.TankTakesDamage, new EventInfo_U(victimId, damage, 1, 0, 1, Vector3.up));

    [Fact]
    public void LocalSpawn()
    {
        var robot = Spawn(1);
        robot.YAxisControl = 1;
        robot.transform.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.Frame();

        Assert.Equal(new[] { "TankJoinedBattle 1", "MainTankAppeared 1" }, _events);
        Assert.Same(robot, BattleController.MyVehicle);
        Assert.Same(robot, BattleController.allVehicles[1]);
        Assert.Equal("CameraPoint", _camera.transform.parent.name);
        Assert.Equal(10f / 5f, AnimatorOf(robot).GetFloat("WalkSpeed"));
        Assert.True(AnimatorOf(robot).applyRootMotion);
        // The rig three parents above the camera still faces world forward although the robot was
        // turned to 90 degrees, and the camera itself sits at the robot's position.
        Near(Vector3.forward, _camera.transform.parent.parent.parent.forward);
        Near(robot.transform.position, _camera.transform.position);
    }

    [Fact]
    public void ShootRpc()
    {
        var shooter = Spawn(1);
        var victim = Spawn(2);
        victim.transform.position = new Vector3(0, 0, 10);
        // With nothing in range the shot leaves no hit effect but still counts as a miss.
        shooter.Shoot(0, Vector3.zero, 30);
        Assert.Null(Effect("Hit"));
        var wall = new GameObject("Wall") { layer = TerrainLayer };
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        // The wall is 1 deep and centred at z 30, so a shot from the origin hits its front face at
        // 29.5. Both shots so far are misses, hence two "TankShotMissed 1" entries.
        wall.transform.position = new Vector3(0, 0, 30);
        shooter.Shoot(0, Vector3.zero, 30);
        Assert.Equal(29.5f, Effect("Hit").transform.position.z, 3);
        Assert.Equal(2, _events.Count(e => e == "TankShotMissed 1"));

        // Shooting robot 2 with offset up puts the hit at its position plus (0, 1, 0) and plays
        // two sounds there, at volumes 1 and 1.2. It also takes 30 from the victim's 100 armor,
        // and the resulting 70 also appears under "hl" in the local player's custom properties.
        shooter.Shoot(2, Vector3.up, 30);
        Near(new Vector3(0, 1, 10), Effect("Hit").transform.position);
        Assert.Equal(new[] { 1f, 1.2f }, Sounds(new Vector3(0, 1, 10)).Select(s => s.volume).OrderBy(v => v));
        Assert.Equal(70, victim.Armor);
        Assert.Equal(70, PhotonNetwork.player.CustomProperties["hl"]);
    }

    [Fact]
    public void Burst()
    {
        PhotonNetwork.connected = true;
        var owner = Spawn(1);
        var target = Spawn(2);
        // copy is a second object for robot 1, owned by remote player 2, so it stands for the
        // owner's robot as seen on another client.
        var copy = Spawn(1, new PhotonPlayer(2, false));
        owner.PrimaryFire();
        owner.StartBurst();
        Assert.Contains("Fire_Big_L", AnimatorOf(copy).FiredTriggers);

        // A burst for robot 1 aimed at robot 2, right hand, at offset up, is sent to all. The copy
        // takes robot 2 as its target with that hit position and fires the right trigger, but the
        // owner must not.
        Dispatcher.Send(EventId.StartBurstFireWithPositionAndWeaponId, new EventInfo_IIIV(1, 2, (int)WeaponHand.Right, Vector3.up), Dispatcher.EventTargetType.ToAll);
        // aimingController is a private field of VehicleController, so it is read by reflection.
        var aiming = (AimingController)typeof(VehicleController).GetField("aimingController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(copy);
        Assert.Same(target, aiming.Target);
        Near(Vector3.up, aiming.HitInTargetPosition);
        Assert.Contains("Fire_Big_R", AnimatorOf(copy).FiredTriggers);
        Assert.DoesNotContain("Fire_Big_R", AnimatorOf(owner).FiredTriggers);
    }

    [Fact]
    public void ShellHitAndCollisionSounds()
    {
        var robot = Spawn(2);
        robot.transform.position = new Vector3(5, 0, 0);
        Hit(2, 10);
        // A 10 point hit plays a single sound at volume 1.2, one unit above the robot's position.
        Assert.Equal(1.2f, Sounds(new Vector3(5, 1, 0)).Single().volume);

        // Knocks on the others' layer: only the one faster than 6 m/s sounds.
        robot.collisionSounds = new[] { Sound };
        // othersLayerMask holds only the terrain layer's bit, so the wall on that layer counts as
        // an other-layer object.
        Inspector.Set(robot, "othersLayerMask", (LayerMask)(1 << TerrainLayer));
        var wall = new GameObject("Wall") { layer = TerrainLayer };
        foreach (var speed in new[] { 5f, 7f })
        {
            robot.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = Vector3.forward * speed, gameObject = wall });
        }
        Assert.Single(Sounds(robot.transform.position));
    }

    [Fact]
    public void Death()
    {
        var robot = Spawn(2);
        Hit(2, 100);

        // A 100 point hit kills at once. The robot becomes unavailable with gravity and collider
        // off, the explosion spawns at Visual/Spine, and a 0.8 volume death sound plays on a
        // direct child of the robot.
        Assert.False(robot.IsAvailable || robot.GetComponent<Rigidbody>().useGravity || robot.GetComponent<Collider>().enabled);
        Near(robot.transform.Find("Visual/Spine").position, Effect("Explosion").transform.position);
        Assert.Equal(0.8f, Sounds(robot.transform.position).Single(s => s.transform.parent == robot.transform).volume);
        // TankKilled is held back and arrives only during the 1.8 s wait, after TankHealthChanged.
        // Skip(2) passes over the two events recorded at spawn.
        Assert.DoesNotContain("TankKilled 2", _events);
        Assert.Contains("Death", AnimatorOf(robot).FiredTriggers);
        EngineHost.RunSeconds(1.8f);
        Assert.Equal(new[] { "TankHealthChanged 2", "TankKilled 2" }, _events.Skip(2));
    }

    [Fact]
    public void Respawn()
    {
        var robot = Spawn(1);
        // One frame of non-zero turret and turn input moves the robot and its camera rig away from
        // their spawn facing before it dies.
        robot.TurretAxisControl = robot.XAxisControl = 0.5f;
        EngineHost.Frame();
        Hit(1, 100);
        AnimatorOf(robot).Play("Death");

        // Respawn at 90 degrees yaw must reset everything. Position, the camera rig and Visual all
        // face world right, physics comes back on, armor returns to 100, and the animator goes
        // back to IDLE from Death.
        robot.Respawn(new Vector3(5, 0, 5), Quaternion.Euler(0, 90, 0), true);
        robot.TurretAxisControl = robot.XAxisControl = 0;
        Near(new Vector3(5, 0, 5), robot.transform.position);
        Near(Vector3.right, _camera.transform.parent.parent.forward);
        Near(Vector3.right, robot.transform.Find("Visual").forward);
        Assert.True(robot.IsAvailable && robot.GetComponent<Rigidbody>().useGravity && robot.GetComponent<Collider>().enabled);
        Assert.Equal(100, robot.Armor);
        Assert.Equal("IDLE", AnimatorOf(robot).PlayedState);

        // The new facing stays: walking forward goes along it, and the camera follows to the new place.
        robot.YAxisControl = 1;
        EngineHost.Frame();
        Near(Vector3.right, _camera.transform.forward);
        Near(Vector3.right, robot.transform.Find("Visual").forward);
        Near(robot.transform.position, _camera.transform.position);
    }

    [Fact]
    public void Availability()
    {
        var robot = Spawn(1);
        var effect = robot.GetComponentInChildren<ShaderAnimationStandart>();
        // The spawn effect is running right after spawn. After 1.1 s, making the robot unavailable
        // stops it, and making it available again restarts it.
        Assert.True(effect.IsInProgress);
        EngineHost.RunSeconds(1.1f);
        robot.IsAvailable = false;
        Assert.False(effect.IsInProgress);
        robot.IsAvailable = true;
        Assert.True(effect.IsInProgress);
    }

    [Fact]
    public void BoundPointsShotPointsAndBotFields()
    {
        var robot = Spawn(1);
        robot.transform.position = new Vector3(10, 0, 0);
        robot.transform.rotation = Quaternion.Euler(0, 90, 0);
        var points = new List<Vector3>();
        // Yaw 90 maps local (a, b, c) to world (c, b, -a) before the move to (10, 0, 0). So (8.5,
        // 2, 1) is local corner (-1, 2, -1.5) and (11.5, 2, -1) is (1, 2, 1.5): the bounds reach 1
        // either side in x and 1.5 in z, at height 2.
        robot.BoundPointsToList(points);
        Near(new Vector3(8.5f, 2, 1), points[0]);
        Near(new Vector3(11.5f, 2, -1), points[2]);

        // A SuperWeapon shoots from the head FX point, while a plain BattleItem falls back to
        // ShotPoint and logs an error.
        Assert.Same(robot.transform.Find("Body/Pelvis/SpineUP/SpineAnim/FX_Point_Head"), robot.GetShotPoint(new SuperWeapon()));
        Assert.Same(robot.ShotPoint, robot.GetShotPoint(new BattleItem()));
        Assert.Contains((LogType.Error, "Unknown BattleItem for shot points!"), EngineHost.Logs);

        // The bot takes the place of a robot on its own object, as this client's bot: it walks by root motion and shoots.
        PhotonNetwork.connected = true;
        // The bot is built on a clone of robot 2's prefab. It copies its fields from the
        // RobotController there, that component is then destroyed, and the bot is started as if
        // instantiated by the local player.
        var source = Object.Instantiate(Prefab<RobotController>(2)).GetComponent<RobotController>();
        var bot = source.gameObject.AddComponent<RobotBotController>();
        source.FillBotFields(bot);
        Object.Destroy(source);
        bot.OnPhotonInstantiate(new PhotonMessageInfo(PhotonNetwork.player)).Wait();
        bot.NeedMoveDirection = -Vector3.right;
        EngineHost.RunSeconds(1);
        Assert.Same(bot, BattleController.allVehicles[2]);
        Assert.True(bot.IsBot && AnimatorOf(bot).applyRootMotion);
        Assert.Equal(1, AnimatorOf(bot).GetInteger("Walk"));
        Near(-Vector3.right, bot.transform.Find("Visual").forward);
        // The wall stands at the origin and is 1 deep, so the bot's shot from z -20 hits its near
        // face at -0.5.
        new GameObject("Wall").AddComponent<BoxCollider>().size = new Vector3(10, 10, 1);
        bot.transform.position = new Vector3(0, 0, -20);
        bot.Shoot(0, Vector3.zero, 30);
        Assert.Equal(-0.5f, Effect("Hit").transform.position.z, 3);
    }

    [Fact]
    public void OnlyTheOwnerOfAnEnemyTakesDamage()
    {
        var shooter = Spawn(1);
        var remote = Spawn(2, new PhotonPlayer(2, false));
        var friend = Spawn(3);
        // friend gets teamId 1, and remote is owned by player 2. Shots at both must leave their
        // armor at 100.
        friend.data.teamId = 1;
        shooter.Shoot(2, Vector3.up, 30);
        shooter.Shoot(3, Vector3.up, 30);
        Assert.Equal(100, remote.Armor);
        Assert.Equal(100, friend.Armor);
    }
}
