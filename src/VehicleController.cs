/*
 * Abstract base of every networked vehicle, player or bot, built on Photon. OnPhotonInstantiate
 * must run first: it decides ownership, builds one weapon per shell type and the aiming
 * controller, subscribes to the Dispatcher, registers the vehicle in BattleController.allVehicles
 * and announces it. Only the owning client's copy rotates the turret, cools weapons and applies
 * damage. It broadcasts the new armour with TankHealthChanged and, at zero, a TankKilled event,
 * while the other copies take their armour from that broadcast. Subclasses supply the model's
 * transforms, movement, firing and state handling through the abstract members.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Common.InterfaceShare.SkillDispatch;
using Assets.Scripts.Battle.VehicleControllers;
using Assets.Scripts.Battle.VehicleControllers.VehiclesComponents;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming;
using UnityEngine;

/// <summary>
/// A player's or a bot's vehicle in battle: who owns it, its armour and weapons, and the part of
/// the damage path that every vehicle shares. The owner's client computes its damage and death.
/// </summary>
public abstract class VehicleController : Photon.MonoBehaviour
{
    /// <summary>
    /// A moment of the vehicle's motion, kept for the other clients to interpolate.
    /// </summary>
    protected struct State
    {
        public Vector3 pos;
        public Quaternion rot;
        public Vector3 vel;
        /// <summary>
        /// Turret rotation relative to its parent, as StoreVehiclePosition records it.
        /// </summary>
        public Quaternion tRotQ;
    }

    public int id;
    public VehicleClass VehicleClass;
    /// <summary>
    /// playerId keys the vehicle in allVehicles and in the events below; teamId decides AreFriends.
    /// </summary>
    public VehicleData data = new VehicleData();
    public Bodykits.BodykitController BodykitController;

    /// <summary>
    /// Armor starts at this value on instantiation and on a respawn that restores life.
    /// </summary>
    [SerializeField] protected int maxArmor = 100;
    [SerializeField] protected float maxAimDistance = 300f;
    [SerializeField] protected LayerMask hitMask = Physics.DefaultRaycastLayers;
    [SerializeField] protected LayerMask othersLayerMask;
    [SerializeField] protected MeshFilter bodyMeshFilter;

    public Transform shotPoint;
    public Transform lookPoint;
    public Transform cameraEndPoint;
    public Transform forCam;
    public List<Transform> shootEffectPoints;
    public GameObject shotPrefab;
    public GameObject hitPrefab;
    public GameObject explosionPrefab;
    public AudioClip engineSound;
    public AudioClip turretRotationSound;
    public AudioClip shotSound;
    public AudioClip[] _WeaponReloadSoundsLibrary;
    public AudioClip blowSound;
    public AudioClip explosionSound;
    public AudioClip respawnSound;
    public float maxSpeed = 10f;
    public Vector3 centerOfMass;
    public bool continuousFire;
    public float shotCorrection;
    public float turretRotationSpeedQualifier = 1f;
    public float rotationSpeedQualifier = 1f;
    public float interpolationBackTime = 0.1f;

    protected static int terrainLayer;

    protected Rigidbody rb;
    protected Animation shootAnimation;
    protected AimingController aimingController;
    /// <summary>
    /// Filled in OnPhotonInstantiate with one weapon per ShellType value and null before then;
    /// Update stays clear of it because IsMine is still false until that method sets it.
    /// </summary>
    protected Dictionary<GunShellInfo.ShellType, VehicleWeapon> weapons;
    /// <summary>
    /// Written through IsAvailable so that ApplyAvailability runs.
    /// </summary>
    protected bool isAvailable;
    protected State storedState;

    private Collider[] _boundColliders;
    /// <summary>
    /// Attacker and shell of the killing hit, kept by OnShellHit for VehicleTakeDeadlyDamage; they
    /// are set only when armour reaches zero.
    /// </summary>
    private int _lastAttackerId;
    private GunShellInfo.ShellType _lastShellType;

    /// <summary>
    /// True on the client that instantiated the vehicle over the network, whether the vehicle
    /// carries a player or a bot.
    /// </summary>
    public bool IsMine { get; private set; }

    /// <summary>The local player's own vehicle.</summary>
    public bool IsMain { get; private set; }

    /// <summary>
    /// Read in OnPhotonInstantiate to decide IsMain, so an override must answer before any of that
    /// method's setup has run.
    /// </summary>
    public virtual bool IsBot
    {
        get { return false; }
    }

    public bool IsAvailable
    {
        get { return isAvailable; }
        // The setter calls ApplyAvailability even when the value does not change.
        set
        {
            isAvailable = value;
            ApplyAvailability();
        }
    }

    /// <summary>
    /// Starts as true and is then kept by Unity's renderer visibility callbacks below.
    /// </summary>
    public bool IsVisible { get; private set; } = true;

    public int Armor { get; protected set; }

    public int MaxArmor
    {
        get { return maxArmor; }
    }

    public float MaxSpeed
    {
        get { return maxSpeed; }
        set
        {
            maxSpeed = value;
            OnMaxSpeedChanged();
        }
    }

    /// <summary>Input axes, from -1 to 1.</summary>
    public float XAxisControl { get; set; }

    public float YAxisControl { get; set; }

    public float TurretAxisControl { get; set; }

    public bool LegMoveSystemIsOn { get; set; } = true;

    public bool SpineRotateSystemIsOn { get; set; } = true;

    /// <summary>Where a bot's AI wants to go.</summary>
    public Vector3 NeedMoveDirection { get; set; }

    public float LastActivityTime { get; private set; }

    public float MaxAimDistance
    {
        get { return maxAimDistance; }
    }

    public GunShellInfo.ShellType DefaultShellType
    {
        get { return GunShellInfo.ShellType.Usual; }
    }

    /// <summary>The room property that holds a bot's armour.</summary>
    public string KeyForHealth
    {
        // For example, playerId 7 gives the key "hl7".
        get { return "hl" + data.playerId; }
    }

    public Transform ForCam
    {
        get { return forCam; }
    }

    protected Mesh BodyMesh
    {
        // Uses the assigned filter, or caches the first MeshFilter found on Body or its children;
        // if none is found, reading sharedMesh throws.
        get { return (bodyMeshFilter ?? (bodyMeshFilter = Body.GetComponentInChildren<MeshFilter>())).sharedMesh; }
    }

    protected Collider[] BoundColliders
    {
        // Takes only the colliders on this GameObject, not its children, once and then caches
        // them, so colliders added later are missed.
        get { return _boundColliders ?? (_boundColliders = GetComponents<Collider>()); }
    }

    /// <summary>
    /// Parts each subclass supplies from its own model.
    /// </summary>
    public abstract Transform Turret { get; set; }
    public abstract Transform ShotPoint { get; set; }
    public abstract Transform CannonEnd { get; }
    public abstract Transform Body { get; }
    public abstract Vector3 PositionForDrone { get; }
    public abstract Vector3 LookDirection { get; }
    public abstract Transform CameraInModelLookDirection { get; }
    public abstract Transform CameraForwardPoint { get; }
    public abstract Transform CameraBackPoint { get; }
    public abstract SpecialPointsForAimingContainerBase SpecialPointsForAiming { get; }
    public abstract Transform WeaponInRightHandShotPoint { get; }
    public abstract Transform WeaponInLeftHandShotPoint { get; }
    public abstract SphereCollider ColliderForEnemyAiming { get; }
    public abstract float MaxShootAngle { get; }
    protected abstract float OdometerRatioLegacy { get; }
    protected abstract float SpeedRatio { get; }
    protected abstract float SpeedRatioLegacy { get; }
    protected abstract bool NeedCorrectAimY { get; }
    protected abstract float CorrectionTime { get; }
    protected abstract Vector3 IndicatorDeltaOffset { get; }
    protected abstract Transform IndicatorPoint { get; }
    protected abstract Transform CritZones { get; }
    protected abstract Transform Bumper { get; }

    public abstract float GetHeating(GunShellInfo.ShellType shellType);
    public abstract float GetCooling(GunShellInfo.ShellType shellType);
    public abstract void MovePlayerOrOurBot();
    public abstract bool PrimaryFire();
    public abstract void StartBurst();
    public abstract void TurretRotation();
    public abstract void BoundPointsToList(List<Vector3> points);
    public abstract Transform GetShotPoint(BattleItem weapon);
    public abstract void UpdateBotPrefabs(VehicleController nativeController);
    protected abstract float GetCurrentTurretRotation();
    protected abstract void PlayExplosionEffect();
    protected abstract void ApplyState(State state);
    /// <summary>
    /// Unity calls it each physics step, and every subclass must implement it.
    /// </summary>
    protected abstract void FixedUpdate();

    public static bool AreFriends(VehicleController first, VehicleController second)
    {
        // Compares teamId only, so a vehicle is always its own friend; both arguments must be
        // non-null.
        return first.data.teamId == second.data.teamId;
    }

    /// <summary>
    /// Called when the network has made this vehicle: its owner, its place in the battle and its
    /// first events.
    /// </summary>
    public virtual Task OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // The network sender of the instantiation owns this copy.
        IsMine = info.sender.IsLocal;
        // Bots owned by this client are IsMine but never IsMain.
        IsMain = IsMine && !IsBot;
        rb = GetComponent<Rigidbody>();
        Armor = MaxArmor;

        weapons = new Dictionary<GunShellInfo.ShellType, VehicleWeapon>();
        foreach (GunShellInfo.ShellType shellType in Enum.GetValues(typeof(GunShellInfo.ShellType)))
        {
            weapons[shellType] = new VehicleWeapon(this, shellType);
        }

        aimingController = new AimingController(this);
        Subscriptions();

        // Registered before the join event is sent, and local sends are delivered at once, so its
        // handlers already find the vehicle here; a later vehicle with the same playerId replaces
        // this entry.
        BattleController.allVehicles[data.playerId] = this;
        Dispatcher.Send(EventId.TankJoinedBattle, new EventInfo_I(data.playerId));
        if (IsMain)
        {
            BattleController.MyVehicle = this;
            Dispatcher.Send(EventId.MainTankAppeared, new EventInfo_I(data.playerId));
        }

        // Set last so ApplyAvailability sees the finished setup; the returned task is already
        // complete, which leaves overrides free to await.
        IsAvailable = true;
        return Task.CompletedTask;
    }

    public virtual void Respawn(Vector3 position, Quaternion rotation, bool restoreLife)
    {
        transform.position = position;
        transform.rotation = rotation;
        // Without restoreLife, armour keeps its last value, for example 0 after a death.
        if (restoreLife)
        {
            Armor = MaxArmor;
        }

        IsAvailable = true;
    }

    public void MarkActivity()
    {
        LastActivityTime = Time.time;
    }

    /// <summary>
    /// Needs rb from OnPhotonInstantiate and the subclass's Turret; each call overwrites the single
    /// snapshot.
    /// </summary>
    public void StoreVehiclePosition()
    {
        storedState = new State
        {
            pos = transform.position,
            rot = transform.rotation,
            vel = rb.velocity,
            tRotQ = Turret.localRotation
        };
    }

    protected Transform FindShotPoint(string path)
    {
        // Takes a slash-separated path under this transform and returns null when nothing matches.
        return transform.Find(path);
    }

    protected virtual void Update()
    {
        // Copies owned by other clients neither rotate the turret nor cool weapons here.
        if (!IsMine)
        {
            return;
        }

        TurretRotation();
        UpdateForNoMonoBehaviourComponents();
    }

    /// <summary>
    /// Runs each frame the parts of the vehicle that are not engine components: the weapons cool.
    /// </summary>
    protected virtual void UpdateForNoMonoBehaviourComponents()
    {
        foreach (VehicleWeapon weapon in weapons.Values)
        {
            // Each weapon cools by this frame's duration.
            weapon.Cool(Time.deltaTime);
        }
    }

    /// <summary>
    /// Hooks for subclasses, called by the MaxSpeed and IsAvailable setters; the base does nothing.
    /// </summary>
    protected virtual void OnMaxSpeedChanged()
    {
    }

    protected virtual void ApplyAvailability()
    {
    }

    /// <summary>
    /// A shell hit someone: the victim's owner takes the damage and tells everyone its armour.
    /// </summary>
    protected virtual void OnShellHit(EventId eid, EventInfo ei)
    {
        // The payload order is victim playerId, damage, attacker id, then shell type as an int;
        // each cast unboxes, so every value must be a boxed int.
        var e = (EventInfo_U)ei;
        // Only the owner's copy of the victim applies the hit, and only while it is available, so
        // a dead vehicle ignores further hits and its kill is sent once.
        if ((int)e[0] != data.playerId || !IsMine || !IsAvailable)
        {
            return;
        }

        // Clamped at zero: armour 30 hit for 50 becomes 0, not -20.
        Armor = Math.Max(0, Armor - (int)e[1]);
        // Sent to all while connected, this goes out through Photon and comes back to this client
        // as well, so every copy hears it; offline it is delivered locally.
        Dispatcher.Send(EventId.TankHealthChanged, new EventInfo_II(data.playerId, Armor), Dispatcher.EventTargetType.ToAll);
        if (Armor == 0)
        {
            _lastAttackerId = (int)e[2];
            _lastShellType = (GunShellInfo.ShellType)(int)e[3];
            VehicleTakeDeadlyDamage();
        }
    }

    protected virtual void VehicleTakeDeadlyDamage()
    {
        // Marked unavailable first, then the explosion plays, then the kill event goes out with
        // the remembered attacker and shell.
        IsAvailable = false;
        PlayExplosionEffect();
        CallDeathEvent(_lastAttackerId, _lastShellType);
    }

    /// <summary>Tells everyone who was killed, by whom and with what.</summary>
    protected virtual void CallDeathEvent(int attackerId, GunShellInfo.ShellType shellType)
    {
        Dispatcher.Send(EventId.TankKilled, new EventInfo_U(data.playerId, attackerId, (int)shellType), Dispatcher.EventTargetType.ToAll);
    }

    /// <summary>
    /// The copies that do not own the vehicle take the armour its owner sent, before the effects read it.
    /// </summary>
    private void OnTankHealthChanged(EventId eid, EventInfo ei)
    {
        var e = (EventInfo_II)ei;
        // The owner already set its armour in OnShellHit, so it skips its own broadcast.
        if (e.int1 == data.playerId && !IsMine)
        {
            Armor = e.int2;
        }
    }

    protected virtual void Subscriptions()
    {
        Dispatcher.Subscribe(EventId.TankTakesDamage, OnShellHit);
        // Priority 4 runs before handlers at the default 0, so those handlers read the updated
        // Armor.
        Dispatcher.Subscribe(EventId.TankHealthChanged, OnTankHealthChanged, 4);
    }

    protected virtual void Unsubscriptions()
    {
        Dispatcher.Unsubscribe(EventId.TankTakesDamage, OnShellHit);
        // Each call removes one subscription of this handler; method-group delegates equal the
        // subscribed ones because they share target and method.
        Dispatcher.Unsubscribe(EventId.TankHealthChanged, OnTankHealthChanged);
    }

    private void OnBecameVisible()
    {
        IsVisible = true;
    }

    private void OnBecameInvisible()
    {
        IsVisible = false;
    }

    private void OnDestroy()
    {
        // Stops later events from reaching the handlers of a destroyed vehicle.
        Unsubscriptions();
    }
}
