/*
 * Drives a legged robot vehicle on top of the shared vehicle controller. On the owning client,
 * FixedUpdate turns axis input into a normalized direction and hands it to the visual controller.
 * Bots use their requested direction and players use the battle camera's axes. Firing alternates
 * between the right and left weapon hands through a signed streak counter, and StartBurst
 * broadcasts the chosen hand so remote copies replay it. The Shoot RPC draws effects, resolves the
 * impact point on a victim or on the ground, plays sounds, raises the damage event and, for
 * locally owned victims, publishes armor to Photon custom properties. OnPhotonInstantiate must run
 * before movement or firing, because it creates the root-motion controller, the bound points and
 * the aiming collider, and attaches the battle camera for the main player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Assets.Common.InterfaceShare.SkillDispatch;
using Assets.Scripts.Battle.VehicleControllers;
using Assets.Scripts.Battle.VehicleControllers.VehiclesComponents;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Aiming;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move.Interfaces;
using Battle.VehicleControllers.VehiclesComponents;
using Common.Utils.SmartFloat;
using ShaderAnimation;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Battle.VehicleControllers
{
    /// <summary>
    /// Robot variant of VehicleController that delegates visuals, walking and weapon animations to
    /// RobotVisualController and exposes its root-motion controller through
    /// IHaveRootMotionController.
    /// </summary>
    public class RobotController : VehicleController, IHaveRootMotionController
    {
        /// <summary>
        /// Played by ApplyAvailability each time the robot becomes available; a null array skips
        /// playback.
        /// </summary>
        [Header("Шейдерные эффекты")] 
        [SerializeField] private ShaderAnimationBase[] _shaderEffectPlayers;

        /// <summary>
        /// Parent of BattleCamera for the main player; OnPhotonInstantiate attaches the camera here
        /// at zero local position.
        /// </summary>
        [SerializeField] protected Transform pointInHierarchyForCamera;
        /// <summary>
        /// Rotated around its local up axis by CameraRootRotation and realigned with the body on
        /// respawn; also returned as CameraInModelLookDirection.
        /// </summary>
        [SerializeField] protected Transform pointInHierarchyCameraRootForRotation;
        /// <summary>
        /// Switched to free rotation for locally owned units during instantiation and realigned
        /// with the body rotation by ResetCameraRootHierarcy.
        /// </summary>
        [SerializeField] protected BaseMonoLogicHierarchy LogicHierarchy;
        /// <summary>
        /// Receives movement directions, speed limits, spine rotation, weapon use and death calls,
        /// so nearly every action of this controller ends here.
        /// </summary>
        [SerializeField] protected BaseMonoRobotVisualController RobotVisualController;
        /// <summary>
        /// Looked up by the unit id in InitRobotVisualController; if it is unassigned, the visual
        /// controller gets neither speed borders nor Init.
        /// </summary>
        [SerializeField] protected RobotsSpeedTable RobotsSpeeds;
        [SerializeField] protected SpecialPointsForAimingContainerBase SpecialPointsForAimingContainer;

        /// <summary>
        /// Serves as Turret, so ApplyState overwrites its local rotation, and PlayExplosionEffect
        /// places the explosion at its position.
        /// </summary>
        [SerializeField] protected Transform RobotSpine;
        /// <summary>
        /// Returned by ShotPoint only for the local owner; remote copies use lookPoint instead.
        /// </summary>
        [SerializeField] protected Transform RobotShotPoint;
        /// <summary>
        /// Looked up under Body/Turret/CannonEnd by the CannonEnd property when not assigned.
        /// </summary>
        [SerializeField] protected Transform cannonEnd;
        /// <summary>
        /// Filled lazily by SuperWeaponPoint.
        /// </summary>
        private Transform _superWeaponPoint;

        /// <summary>
        /// Shoot uses this and terrainHitPrefab only when both are assigned; otherwise it falls
        /// back to hitPrefab for every impact.
        /// </summary>
        [HideInInspector]
        public GameObject tankHitPrefab;
        [HideInInspector]
        public GameObject terrainHitPrefab;
        public ShieldPointInfo InfoAboutShieldPoint;
        /// <summary>
        /// CollisionSound picks a random clip from here for hard collisions; null or empty means no
        /// sound.
        /// </summary>
        [HideInInspector]
        public AudioClip[] collisionSounds;
        /// <summary>
        /// Played at death and parented to this transform, so the sound follows the robot.
        /// </summary>
        public AudioClip PreDeathSound;


        #region Constants

        protected const float MOVEMENT_SPEED_THRESHOLD = 0.01f;
        protected const float SKIDMARK_SPEED_THRESHOLD = 0.5f;
        /// <summary>
        /// Seconds CallDeathEvent waits before raising the base death event, leaving time for the
        /// death animation.
        /// </summary>
        protected const float DEAFAULT_DEATH_ANIMATION_TIME = 1.75f;

        #endregion

        #region Common fields

        protected float curSpeed;
        protected float curMaxRotationSpeed;
        protected Vector3 requiredLocalVelocity;
        protected Vector3 requiredLocalAngularVelocity;
        /// <summary>
        /// These three are filled lazily by IndicatorPoint, CritZones and Bumper on first access.
        /// </summary>
        protected Transform indicatorPoint;
        protected Transform critZones;
        protected Transform bumper;

        #endregion

        #region MainProperties

        private const float CORRECTION_TIME = 0.5f;
        /// <summary>
        /// Returned as OdometerRatioLegacy.
        /// </summary>
        private const float ODOMETER_RATIO = 1.5f;
        /// <summary>
        /// Returned by SpeedRatioLegacy, which SpeedRatio also returns, so both give 10.
        /// </summary>
        private const float IT_SPEED_RATIO = 10f;
        private const float FT_SPEED_RATIO = 8f;
        private const float TW_SPEED_RATIO = 12f;
        private const float AR_SPEED_RATIO = 10f;
        private const float WWR_SPEED_RATIO = 10f;
        private const float MF_SPEED_RATIO = 2f;
        private const float MAX_SHOOT_ANGLE = 30f; // максимальный угол, при котором доступен выстрел

        #endregion

        #region Земля

        /// <summary>
        /// GetHeating returns this for every shell type, and GetCooling likewise returns
        /// coolingSpeed.
        /// </summary>
        [SerializeField] protected float gunHeatPerShot = 0.02f;
        [SerializeField] protected float coolingSpeed = 0.2f;

        /// <summary>
        /// Collected at instantiation, including components on inactive children.
        /// </summary>
        protected Wheel[] wheels;
        /// <summary>
        /// Eight points relative to Body, built by CollectBodyBoundPoints; BoundPointsToList reads
        /// them, so it needs OnPhotonInstantiate to have run.
        /// </summary>
        private List<Vector3> bodyBoundPoints;

        /// <summary>
        /// Created in OnPhotonInstantiate from the first child Animator and updated every frame in
        /// UpdateForNoMonoBehaviourComponents.
        /// </summary>
        protected RootMotionController _rootMotionController;

        /// <summary>
        /// Taken from the visual controller's object during instantiation and exposed as
        /// ColliderForEnemyAiming.
        /// </summary>
        private SphereCollider _sphereColliderForOtherAiming;


        /// <summary>
        /// Number of consecutive shots one hand fires before ChooseHandForFire switches sides; see
        /// the trace there.
        /// </summary>
        [SerializeField] protected int _shootOneHandStreakLength = 1;
        /// <summary>
        /// Hand chosen by the last PrimaryFire; StartBurst sends it so remote copies fire from the
        /// same side.
        /// </summary>
        private WeaponHand _lastWeaponHandId;

        /// <summary>
        /// Сколько всего пройдено повернуто на полигоне
        /// Не из транцформа спины, так как там постоянно реинициализируются значения и невидно через сколько все закончится.
        /// Если будет странное поведение, то вытащить сюда же множители и считать все от начала полигона, но оно не особо и надо
        /// </summary>
        protected float _currentCameraDeltaRotation = 0;

        /// <summary>
        /// Текущее количество выстрелов, отсчитывается относительно выбранной руки для следующего выстрела, отрицательные значения - значит выбранная рука - левая, положительные - правая
        /// Чтобы проверить, что выбраная рука (правая/ левая) нужно проверить знак этого значения.
        /// </summary>
        private sbyte _shootsLeftRightControlValue;

        /// <summary>
        /// Multiplied by TurretAxisControl in CameraRootRotation and bound to the spine rotation
        /// speed in SetupVehiclesSpeedParams.
        /// </summary>
        public float CameraRotationSpeed = 180;

        /// <summary>
        /// Holds the CheckIsOnGround result for one frame so repeated IsOnGround reads in that
        /// frame reuse it.
        /// </summary>
        private CachedValueFrame<bool> cachedIsOnGround = default(CachedValueFrame<bool>);

        #endregion

        /// <summary>
        /// Возвращает контроллер RM для управлением РМ робота.
        /// </summary>
        public RootMotionController GetRootMotionController()
        {
            // Null until OnPhotonInstantiate has run.
            return _rootMotionController;
        }

        public override Transform Turret
        {
            get { return RobotSpine; }
            set { RobotSpine = value; }
        }

        /// <summary>
        /// Точка для позиции коптера
        /// </summary>
        public override Vector3 PositionForDrone
        {
            get
            {
                // Eight units straight above the root position.
                return transform.position + Vector3.up * 8;
            }
        }

        /// <summary>
        /// Направление на которое смотрит игрок
        /// </summary>
        public override Vector3 LookDirection
        {
            get
            {
                // Follows ShotPoint, so the owner gets RobotShotPoint's forward and remote copies
                // get lookPoint's forward.
                return ShotPoint.forward;
            }
        }

        /// <summary>
        /// Точка для направления камеры(для пк)
        /// </summary>
        public override Transform CameraInModelLookDirection
        {
            get
            {
                return pointInHierarchyCameraRootForRotation;
            }
        }

        /// <summary>
        /// Точка куда крепиться камера для взгляда вперед
        /// </summary>
        public override Transform CameraForwardPoint
        {
            get
            {
                return ShotPoint;
            }
        }

        /// <summary>
        /// Точка куда крепиться камера для взгляда назад
        /// </summary>
        public override Transform CameraBackPoint
        {
            get
            {
                return ForCam;
            }
        }

        /// <summary>
        /// Точка для отображения партиклов выстрела
        /// </summary>
        public override Transform ShotPoint
        {
            // The setter writes RobotShotPoint regardless of ownership, so on remote copies the
            // getter still returns lookPoint.
            get { return IsMine ? RobotShotPoint : lookPoint; }
            set { RobotShotPoint = value; }
        }

        /// <summary>
        /// Контейнер для определения точки для локана, в которой нужно войти в нажатые кнопки мыши или таап/свайп
        /// </summary>
        public override SpecialPointsForAimingContainerBase SpecialPointsForAiming
        {
            get { return SpecialPointsForAimingContainer; }
        }


        /// <summary>
        /// Точка для определения положения руки (лок смотрит на эту точку правой рукой) для Вихря и Шквала
        /// </summary>
        public override Transform WeaponInRightHandShotPoint
        {
            get { return RobotVisualController.GetWeaponInRightHandShotPoint(); }
        }

        /// <summary>
        /// Точка для определения положения руки (лок смотрит на эту точку левой рукой) для Вихря и Шквала
        /// </summary>
        public override Transform WeaponInLeftHandShotPoint
        {
            get { return RobotVisualController.GetWeaponInLeftHandShotPoint(); }
        }

        /// <summary>
        /// Точка для определения создания эффекта выстрела и расчета направления единичного выстрела
        /// </summary>
        public override Transform CannonEnd
        {
            // Found by path once, then cached in the field.
            get { return cannonEnd ?? (cannonEnd = transform.Find("Body/Turret/CannonEnd")); }
        }

        /// <summary>
        /// Значение капсулы, в которую прицеливается другой игрок по этому юниту
        /// </summary>
        public override SphereCollider ColliderForEnemyAiming
        {
            get { return _sphereColliderForOtherAiming; }
        }

        public override Transform Body
        {
            get { return transform; }
        }

        private Transform SuperWeaponPoint
        {
            get
            {
                // Resolved through FindShotPoint on first use and cached afterwards.
                return _superWeaponPoint ?? (_superWeaponPoint = FindShotPoint("Body/Pelvis/SpineUP/SpineAnim/FX_Point_Head"));
            }
        }

        public bool IsOnGround
        {
            // Evaluates CheckIsOnGround at most once per frame and stores the result.
            get { return cachedIsOnGround.IsUpdated ? cachedIsOnGround : cachedIsOnGround.GetUpdatedValue(CheckIsOnGround()); }
        }

        protected override float OdometerRatioLegacy
        {
            get { return ODOMETER_RATIO; }
        }

        protected override float SpeedRatio
        {
            get { return SpeedRatioLegacy; }
        }

        protected override float SpeedRatioLegacy
        {
            get { return IT_SPEED_RATIO; }
        }

        public override float MaxShootAngle
        {
            get { return MAX_SHOOT_ANGLE; }
        }

        protected override bool NeedCorrectAimY
        {
            get { return true; }
        }


        #region Always different for different tank types

        protected override float CorrectionTime
        {
            get { return CORRECTION_TIME; }
        }

        protected override Vector3 IndicatorDeltaOffset
        {
            // Places the indicator six units above IndicatorPoint.
            get { return Vector3.up * 6f; }
        }

        protected override Transform IndicatorPoint
        {
            get { return indicatorPoint ?? (indicatorPoint = transform.Find("IndicatorPoint")); }
        }

        protected override Transform CritZones
        {
            get { return critZones ?? (critZones = transform.Find("CritZones")); }
        }

        protected override Transform Bumper
        {
            // Falls back to the root transform and caches it.
            get { return bumper ?? (bumper = transform); }
        }

        protected virtual AudioClip CollisionSound
        {
            get
            {
                // Picks a random clip only when the array has entries.
                return collisionSounds == null || collisionSounds.Length == 0
                        ? null
                        : collisionSounds.GetRandomItem();
            }
        }

        protected virtual float RotationSpeed
        {
            // Scales max speed by the qualifier and horizontal input, so it is zero without X
            // input and negative for leftward input.
            get { return MaxSpeed * rotationSpeedQualifier * XAxisControl; }
        }

        protected virtual float ZoomRotationSpeed
        {
            // Half of RotationSpeed.
            get { return RotationSpeed * 0.5f; }
        }
        
        public override float GetHeating(GunShellInfo.ShellType shellType)
        {
            return gunHeatPerShot;

        }

        public override float GetCooling(GunShellInfo.ShellType shellType)
        {
            return coolingSpeed;

        }

        #endregion

        #region Engine and physics

        protected override void UpdateForNoMonoBehaviourComponents()
        {
            base.UpdateForNoMonoBehaviourComponents();
            // Runs after the base components; it relies on _rootMotionController created in
            // OnPhotonInstantiate.
            _rootMotionController.UpdateValue();
        }
        

        /// <summary>
        /// Движение юнита
        /// </summary>
        protected override void FixedUpdate() // В fixed больше не проверяем выстрелы, за них отвечает SuperPrimaryFire поэтому тут все для локал игрока
        {
            // Only the owning client moves the unit; remote copies are moved from stored states
            // through ApplyState.
            if (IsMine)
            {
                MovePlayerOrOurBot();
            }
        }

        public override void MovePlayerOrOurBot()
        {
            if (!IsMine || !IsAvailable)
                return;


            // With the leg move system off, both axes count as zero, so the unit neither moves nor
            // marks activity.
            float effectiveYAxisControl = LegMoveSystemIsOn ? YAxisControl : 0;
            float effectiveXAxisControl = LegMoveSystemIsOn ? + XAxisControl: 0;
            
            // A 0.1 dead zone applies only to activity marking; the direction below uses the raw
            // axis values.
            if (Math.Abs(effectiveYAxisControl) > 0.1f || Math.Abs(effectiveXAxisControl) > 0.1f) 
                MarkActivity();
            
            Vector3 moveDirection = Vector3.zero;
            // Bots steer by NeedMoveDirection and add body-relative axis input only in clip-making
            // mode; players move relative to the battle camera.
            if (IsBot)
            {
                moveDirection+=NeedMoveDirection;
                if (ClipMaker.ClipMakerData.TempData.ActiveClipMode)
                {
                    moveDirection+=effectiveYAxisControl* transform.forward;
                    moveDirection+=effectiveXAxisControl* transform.right;
                }

            }
            else
            {
                moveDirection+=effectiveYAxisControl * BattleCamera.Instance.transform.forward;
                moveDirection+=effectiveXAxisControl * BattleCamera.Instance.transform.right;

            }
            // Unity returns zero for a zero vector, so no input means no direction; input Y=1, X=1
            // becomes length 1 rather than about 1.41, leaving speed to the visual controller.
            moveDirection= moveDirection.normalized;
            
            // Called every FixedUpdate even with a zero direction, which is how the robot is told
            // to stop.
            RobotVisualController.MoveInDirection(moveDirection);

            // Сохраняем координаты для рассчета интерполяции на противоположной стороне
            StoreVehiclePosition();
        }

        [PunRPC]
        public void Shoot(int victimId, Vector3 position, int damage)
        {
            // Dead or unavailable units ignore the RPC entirely, including sound.
            if (!isAvailable)
                return;
            // Muzzle effects only when visible; the shot sound below always plays.
            if (IsVisible)
                DrawShoot();

            AudioDispatcher.PlayClipAtPosition(shotSound, CannonEnd.position);

            Vector3 target;
            bool hitTank = false;

            // A victim id of 0, or one not in allVehicles, is handled as a miss.
            if (victimId != 0 && BattleController.allVehicles.ContainsKey(victimId))
            {
                Transform victim = BattleController.allVehicles[victimId].transform;
                target = victim.TransformPoint(position);
                hitTank = true;
            }
            else
            {
                // The miss event goes out before the raycast; if nothing is hit within
                // MaxAimDistance along CannonEnd's forward, the method returns with no impact
                // effect or miss sound.
                Dispatcher.Send(EventId.TankShotMissed, new EventInfo_II(data.playerId), Dispatcher.EventTargetType.Local);

                // VISUAL FIX: make projectile hit the actual ground when a shot is missed
                RaycastHit hit;
                // The ray starts at ShotPoint but follows CannonEnd's direction.
                if (!Physics.Raycast(this.ShotPoint.position, this.CannonEnd.forward, out hit, MaxAimDistance, hitMask))
                    return;
                target = hit.point;
            }

            //Если я - локал, то сдвигаем точку назначения луча от танка по направлению к нему на shotCorrection
            if (IsMine)
                target = Vector3.MoveTowards(target, this.CannonEnd.position, shotCorrection);

            // Both specific prefabs must be assigned to pick between tank and terrain impacts;
            // otherwise hitPrefab is used.
            if (!tankHitPrefab || !terrainHitPrefab)
                EffectPoolDispatcher.GetFromPool(hitPrefab, target, Quaternion.identity);
            else
                EffectPoolDispatcher.GetFromPool(hitTank ? tankHitPrefab : terrainHitPrefab, target, Quaternion.identity);

            //Если не попали, то проигрываем один звук и уходим
            if (!hitTank)
            {
                // Virtual hook; this class leaves it empty, so subclasses supply the miss sound.
                MissedShootSoundPlay(target);
                return;
            }

            //Если попали, то еще добавляем звук в точке рикошета
            VehicleController victim_ = BattleController.allVehicles[victimId];

            // Plays at the hit point even on dead or friendly victims, because the checks below
            // come after it.
            AudioDispatcher.PlayClipAtPosition(blowSound, victim_.transform.TransformPoint(position));

            //Если жертва не жива, или мы дружим, то уходим
            if (!victim_.IsAvailable || AreFriends(this, victim_))
                return;

            //Событие о том, что мы попали.
            //Дальше уже ArmoredTankController в зависимости от того, кто сейчас в данном клиенте занимается рассчетом урона, обработает его или нет и передаст другим игрокам
            Dispatcher.Send(EventId.TankTakesDamage, new EventInfo_U(victimId, damage, data.playerId, (int)this.DefaultShellType, 1, position), Dispatcher.EventTargetType.Local);

            // Only the client that owns the victim publishes its armor: a player under its own
            // "hl" property, a bot under the room property named by KeyForHealth.
            if (victim_.IsMine)
            {
                if (!victim_.IsBot)
                    PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "hl", victim_.Armor } });
                else
                    PhotonNetwork.room.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { victim_.KeyForHealth, victim_.Armor } });
            }
        }


        /// <summary>
        /// Вызывается в месте, где нужно воспроизвести звук мисса выстрела
        /// </summary>
        protected virtual void MissedShootSoundPlay(Vector3 positionForPlay)
        {
            
        }

        /// <summary>
        /// Возрождение юнита
        /// </summary>
        /// <param name="position">Позиция источника возрождения</param>
        /// <param name="rotation">Повороты источника возрождения</param>
        /// <param name="restoreLife">Флаг определяющий, нужно ли восстановить жизнь</param>
        [PunRPC]
        public override void Respawn(Vector3 position, Quaternion rotation, bool restoreLife)
        {
            base.Respawn(position, rotation, restoreLife);
            // Undoes VehicleTakeDeadlyDamage by restoring gravity and re-enabling every bound
            // collider.
            rb.useGravity = true;
            foreach (Collider collider in BoundColliders)
            {
                collider.enabled = true;
            }

            // Runs after base.Respawn has placed the unit, so the camera root and logic hierarchy
            // line up with the new body rotation.
            ResetCameraRootHierarcy();

            RobotVisualController.ResetAllToDefault();
        }

        /// <summary>
        /// Нужно поставить в делегат поиска нативного контроллера для бота, при поиске клонов (когда они инстантиируются), 
        /// чтобы они обновили свои префабы для атаки, если в этом есть необходимость
        /// </summary>
        public override void UpdateBotPrefabs(VehicleController nativeController)
        {
            
        }

        /// <summary>
        /// Вызывается после того, как основная часть PhotonInstantiate случилась(когда конструктор отработал)
        /// </summary>
        public override async Task OnPhotonInstantiate(PhotonMessageInfo info)
        {
            // Unity's overloaded equality reports a destroyed object as null; the check is
            // repeated after the await because the object can be destroyed while awaiting.
            if (this == null)
            {
                Debug.LogError("OnPhotonInstantiate not ended");
                return;
            }
            // Runs before the base setup, so the visual controller has its speed borders and Init
            // before the base continues.
            InitRobotVisualController();


            await base.OnPhotonInstantiate(info);

            if (this == null)
            {
                Debug.LogError("OnPhotonInstantiate not ended");
                return;
            }
            // Reads MaxSpeed and data, which are used only after the base setup has finished.
            SetupVehiclesSpeedParams();
            //Устанавливаем интерполяцию в зависимости от того, наш это юнит или нет
            rb.interpolation = IsMain ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None;
            
            //Устанавливаем часто используемый слой только один раз
            if (terrainLayer == 0)
                terrainLayer = LayerMask.NameToLayer("Terrain");

            //Находим и кэшируем анимацию
            shootAnimation = gameObject.GetComponent<Animation>();
            // Must precede any BoundPointsToList call, which reads bodyBoundPoints.
            CollectBodyBoundPoints();

            wheels = GetComponentsInChildren<Wheel>(true);

            // Wraps the first Animator found among the children.
            _rootMotionController = new RootMotionController(GetComponentInChildren<Animator>());

            // Expected on the same object as the visual controller; if absent,
            // ColliderForEnemyAiming is null.
            _sphereColliderForOtherAiming = RobotVisualController.transform.GetComponent<SphereCollider>();


            //Если это игрок, то нам нужно, чтобы сам юнит и его дети обновлялись в свободном режиме, а не в режиме фикс апдейта
            //Только если это не бот - так как ниже выполняются необходимые действия для камеры
            if (IsMine)
                LogicHierarchy.GoToFreeRotation();

            //Установка камеры в необходимое состояние
            if (IsMain)
            {
                // Aligns the camera with the body before parenting and zeroes the accumulated
                // delta, so spine rotation starts from zero.
                BattleCamera.Instance.transform.rotation = transform.rotation;
                _currentCameraDeltaRotation = 0;
                BattleCamera.Instance.transform.SetParent(pointInHierarchyForCamera);
                BattleCamera.Instance.transform.localPosition = Vector3.zero;
                // Only the main unit gets root-motion ownership here; UpdateAnimatorRootMotion can
                // change it later.
                _rootMotionController.IsMine = true;
            }
        }

        protected virtual void InitRobotVisualController()
        {
            if (RobotsSpeeds == null)
            {
                Debug.LogError("Не привязан объект со скоростями роботов");
                return;
            }
            // The unit id, cast to int, is the lookup key into the speed table.
            RobotSpeedContainer speedContainer = RobotsSpeeds.GetRobotSpeedData((int)id);
            RobotVisualController.SetSpeedBorders(speedContainer);
            RobotVisualController.Init();
        }

        protected virtual void SetupVehiclesSpeedParams()
        {
            // OnMaxSpeedChanged repeats this call whenever the maximum speed changes.
            RobotVisualController.SetMoveSpeedInMetersPerSeconds(this.MaxSpeed);
            //Привязываем скорость поворота торса к скорости поворота камеры
            RobotVisualController.BindSpineRotationSpeedToCamRotationSpeed(CameraRotationSpeed, data.spineRotationPercentagesSpeed);
        }
        #endregion

        #region subscriptions
        protected override void Subscriptions()
        {
            base.Subscriptions();
            // Lets remote copies replay bursts that the owner announces in StartBurst.
            Dispatcher.Subscribe(EventId.StartBurstFireWithPositionAndWeaponId, OnStartBurstFireWithPositionAndWeaponId, 3);
        }

        protected override void Unsubscriptions()
        {
            base.Unsubscriptions();
            Dispatcher.Unsubscribe(EventId.StartBurstFireWithPositionAndWeaponId, OnStartBurstFireWithPositionAndWeaponId);
        }
        #endregion



        /// <summary>
        /// With a streak length of 1 and no target, starting at 0: left fires and the value becomes
        /// 1; right fires, it becomes 2 and switches to -1; left fires, it becomes -2 and switches
        /// to 1, so the hands alternate. If the preferred hand cannot see the target, the other
        /// hand fires and the streak resets to magnitude 1 on the same side.
        /// </summary>
        private WeaponHand ChooseHandForFire()
        {
            WeaponHand handForShoot = WeaponHand.None;


            if (_shootsLeftRightControlValue > 0)
            {
                if (aimingController.Target == null || aimingController.IsRightHandSeeTarget)
                {
                    IncrementCurrentShootStreak();
                    handForShoot = WeaponHand.Right;
                }
                else
                {
                    ResetCurrentShootStreak();
                    handForShoot = WeaponHand.Left;
                }
            }
            else
            {
                if (aimingController.Target == null || aimingController.IsLeftHendSeeTarget)
                {
                    IncrementCurrentShootStreak();
                    handForShoot = WeaponHand.Left;
                }
                else
                {
                    ResetCurrentShootStreak();
                    handForShoot = WeaponHand.Right;
                }

            }

            // Switches sides once the magnitude exceeds the streak length, so each side fires that
            // many shots in a row.
            if (Mathf.Abs(_shootsLeftRightControlValue) > _shootOneHandStreakLength)
                SwitchShootHand();

            return handForShoot;
        }

        private void SwitchShootHand()
        {
            // Flips the side and resets the magnitude to 1.
            _shootsLeftRightControlValue = Mathf.Sign(_shootsLeftRightControlValue) > 0 ? (sbyte)-1 : (sbyte)1;
        }

        private void ResetCurrentShootStreak()
        {
            // Keeps the side but drops the magnitude to 1, so the preferred hand stays the same
            // for the next shot.
            _shootsLeftRightControlValue = Mathf.Sign(_shootsLeftRightControlValue) > 0 ? (sbyte)1 : (sbyte)-1;
        }

        private void IncrementCurrentShootStreak()
        {
            // Mathf.Sign returns 1 for zero, so the first shot from 0 moves the value to 1 and the
            // next shot prefers the right hand.
            _shootsLeftRightControlValue = (sbyte)(_shootsLeftRightControlValue + (Mathf.Sign(_shootsLeftRightControlValue) > 0 ? 1 : -1));
        }

        private void FireFromHand(WeaponHand handForShoot)
        {
            // WeaponHand.None, or any value outside Right and Left, logs an error and fires
            // nothing.
            switch (handForShoot)
            {
                case WeaponHand.Right:
                    RobotVisualController.UseRightWeapon();
                    break;
                case WeaponHand.Left:
                    RobotVisualController.UseLeftWeapon();
                    break;
                default:
                    Debug.LogError("Некорректный id руки для стрельбы");
                    break;
            }
        }

        #region PrimaryFire

        public override bool PrimaryFire()
        {
            // Activity is marked even when the shot is refused.
            MarkActivity();
            // Clip-making mode fires regardless of reload state.
            if (!weapons[DefaultShellType].IsReady && !ClipMaker.ClipMakerData.TempData.ActiveClipMode)
                return false;

            // Only the local owner's GUI button shows the reload.
            if (IsMine)
                BattleGUI.FireButtons[DefaultShellType].SimulateReloading();

            weapons[DefaultShellType].RegisterShot();
            // Stored so StartBurst can broadcast the same hand.
            _lastWeaponHandId = ChooseHandForFire();
            FireFromHand(_lastWeaponHandId);
            return true;
        }
        #endregion

        public override void BoundPointsToList(List<Vector3> points)
        {
            // Clears and refills the caller's list so it can be reused between calls.
            points.Clear();

            Transform trans = Body;
            for (int i = 0; i < bodyBoundPoints.Count; i++)
            {
                points.Add(trans.TransformPoint(bodyBoundPoints[i]));
            }
        }

        #region Проверка того, стоит ли хоть колесо

        public virtual bool CheckIsOnGround()
        {
            if (!IsMine)
                return true;

            return true;
        }
        #endregion


        #region Отрисовка выстрела

        /// <summary>
        /// Вызьается при каждом выстреле
        /// </summary>
        protected virtual void DrawShoot()
        {
            // Without effect points, one muzzle effect spawns at CannonEnd; otherwise one spawns
            // at each point, parented to that point.
            if (shootEffectPoints == null || shootEffectPoints.Count == 0)
            {
                 EffectPoolDispatcher.GetFromPool(shotPrefab, CannonEnd.position, CannonEnd.rotation, true, CannonEnd, GameData.IsGame(Game.IronTanks));
            }
            else
            {
                foreach (Transform point in shootEffectPoints)
                {
                    EffectPoolDispatcher.GetFromPool(shotPrefab, point.position, point.rotation, true, point, GameData.IsGame(Game.IronTanks));
                }
            }
        }


        public override Transform GetShotPoint(BattleItem weapon)
        {
            // Super weapons use the head FX point; any other item logs an error and falls back to
            // ShotPoint.
            if (weapon is SuperWeapon)
            {
                return SuperWeaponPoint;
            }
            else
                Debug.LogError(string.Format("Unknown {0} for shot points!", "BattleItem"));

            return ShotPoint;
        }
        #endregion


        #region TankBody

        /// <summary>
        /// Заполняет локальные координаты точек на боковых сторонах квадриатика корпуса (x-z плоскости), по которым он представляется как 8-ми гранная модель
        /// </summary>
        private void CollectBodyBoundPoints()
        {
            // The bounds come from BodyMesh, and BoundPointsToList transforms the points through
            // Body, so they are treated as local to Body.
            Bounds bTemp = BodyMesh.bounds;
            Vector3 bCenter = bTemp.center;
            Vector3 bMin = bTemp.min;
            Vector3 bMax = bTemp.max;

            bodyBoundPoints = new List<Vector3>(8);
            // Four corners at center height; with min (-1,0,-2), max (1,2,2) and center (0,1,0)
            // they are (-1,1,-2), (-1,1,2), (1,1,2) and (1,1,-2).
            bodyBoundPoints.Add(new Vector3(bMin.x, bCenter.y, bMin.z));
            bodyBoundPoints.Add(new Vector3(bMin.x, bCenter.y, bMax.z));
            bodyBoundPoints.Add(new Vector3(bMax.x, bCenter.y, bMax.z));
            bodyBoundPoints.Add(new Vector3(bMax.x, bCenter.y, bMin.z));

            // Four side midpoints at center height; for the same bounds: (-1,1,0), (1,1,0),
            // (0,1,-2) and (0,1,2).
            bodyBoundPoints.Add(new Vector3(bMin.x, bCenter.y, bCenter.z));
            bodyBoundPoints.Add(new Vector3(bMax.x, bCenter.y, bCenter.z));
            bodyBoundPoints.Add(new Vector3(bCenter.x, bCenter.y, bMin.z));
            bodyBoundPoints.Add(new Vector3(bCenter.x, bCenter.y, bMax.z));
        }
        #endregion

        private void OnCollisionEnter(Collision collision)
        {
            PlayCollisionSound(collision);
        }

        /// <summary>
        /// Проигрывает звук удара при соударении с танком или другой группой объектов
        /// </summary>
        private void PlayCollisionSound(Collision collision)
        {
            // Only impacts with relative speed above 6 against layers in othersLayerMask make a
            // sound.
            if (collision.relativeVelocity.magnitude > 6.0f)
                if (MiscTools.CheckIfLayerInMask(othersLayerMask, collision.gameObject.layer))
                {
                    AudioClip clip = CollisionSound;

                    if (clip != null)
                        AudioDispatcher.PlayClipAtPosition(clip, transform.position);
                }
        }

        private void PlayPreDeathSound()
        {
            if (PreDeathSound == null) return;

            AudioDispatcher.PlayClipAtPosition(PreDeathSound, transform.position, volume: SpecialCoeffForSoundsType.HardCodeVolumeCoeffs.PREDEATH_VOLUME_COEFF,
                                               parentTransform: this.transform);

        }

        protected override void PlayExplosionEffect()
        {

            // Spawned at the spine position rather than at the root.
            EffectPoolDispatcher.GetFromPool(explosionPrefab, RobotSpine.position, Quaternion.Euler(Vector3.up));
        }

        public override void TurretRotation()
        {
            // With the spine rotation system off, neither the camera root nor the spine turns.
            if (!SpineRotateSystemIsOn)
                return;

            CameraRootRotation();
        }

        protected override float GetCurrentTurretRotation()
        {
            // Reports the turret's local X angle.
            return Turret.localEulerAngles.x;
        }

        // Вынесено из MovePlayerOrOurBot для гибкости
        protected virtual void CameraRootRotation()
        {
            // The step is per call with no frame time; for example, axis 0.5 and speed 180 give 90
            // degrees per call.
            float reqRotation = TurretAxisControl * CameraRotationSpeed;
            _currentCameraDeltaRotation+= reqRotation;
            pointInHierarchyCameraRootForRotation.Rotate(Vector3.up, reqRotation, Space.Self);
            // Passes the accumulated total, not this call's step.
            RobotVisualController.RotateSpineToValue(_currentCameraDeltaRotation);
        }

        protected void ResetCameraRootHierarcy()
        {
            // The local angles are zeroed before the world rotation is set, so the root ends up
            // matching the body rotation.
            LogicHierarchy.transform.rotation = transform.rotation;
            pointInHierarchyCameraRootForRotation.localEulerAngles = Vector3.zero;
            _currentCameraDeltaRotation = 0;
            pointInHierarchyCameraRootForRotation.rotation = transform.rotation;
        }

        /// <summary>
        /// Метод для переопределения в объектах, которым нужно реагировать на изменения максималки
        /// </summary>
        protected override void OnMaxSpeedChanged()
        {
            // Keeps the walking animation speed in line with the new maximum.
            RobotVisualController.SetMoveSpeedInMetersPerSeconds(MaxSpeed);
        }

        protected override void ApplyState(State state)
        {
            // Snaps straight to the received state without interpolation.
            transform.position = state.pos;
            transform.rotation = state.rot;
            rb.velocity = state.vel;
            Turret.localRotation = state.tRotQ;
        }

        private void OnStartBurstFireWithPositionAndWeaponId(EventId id, EventInfo ei)
        {
            // int1 is the shooter, int2 the target or -1, int3 the weapon hand and vector the hit
            // position, as packed by StartBurst.
            var bi_info = (EventInfo_IIIV)ei;
            int playerId = bi_info.int1;
            // Skips events for other players and this client's own echo, since the owner already
            // fired in PrimaryFire.
            if (playerId != data.playerId || IsMine)
            {
                return;
            }
            if (!IsAvailable || aimingController == null) 
            {   
                return;
            }

            int targetId = bi_info.int2;
            int handForShootInt = bi_info.int3;
            Vector3 hitPosition = bi_info.vector;
            
            MarkActivity();

            VehicleController aimVehicle;
            // -1 marks no target; an id missing from allVehicles also clears the target.
            if (targetId != -1 && BattleController.allVehicles.TryGetValue(targetId, out aimVehicle))
            {
                aimingController.Target = aimVehicle;
                aimingController.HitInTargetPosition = hitPosition;
            }
            else
            {
                aimingController.Target = null;
                aimingController.HitInTargetPosition = Vector3.zero;
            }
            
            // Replays the owner's hand; an out-of-range value logs an error in FireFromHand.
            FireFromHand((WeaponHand)handForShootInt);
        }

        protected override void OnShellHit(EventId eid, EventInfo ei)
        {
            base.OnShellHit(eid, ei);
            var e = (EventInfo_U)ei;
            // Index 0 is the victim id and index 5 the hit position local to the victim, matching
            // the EventInfo_U that Shoot sends.
            var victimID = (int)e[0];
            Vector3 targetPos = (Vector3)e[5];


            // Only the robot that was hit plays the sound.
            if (victimID != data.playerId)
                return;
            
            // Converts the victim-local offset back into world space.
            Vector3 target = this.transform.TransformPoint(targetPos);

            AudioDispatcher.PlayClipAtPosition(blowSound, target, 1.2f);
        }

        public override void StartBurst()
        {
            // Defaults meaning no target, which the remote handler reads as a cleared target.
            int targetId = -1;
            Vector3 hitPosition = Vector3.zero;
            if (aimingController.Target != null)
            {
                targetId = aimingController.Target.data.playerId;
                hitPosition = aimingController.HitInTargetPosition;
            }
            // Sent to all clients; the sender's own copy ignores it in
            // OnStartBurstFireWithPositionAndWeaponId.
            Dispatcher.Send(EventId.StartBurstFireWithPositionAndWeaponId, new EventInfo_IIIV(data.playerId, targetId, (int)_lastWeaponHandId , hitPosition), Dispatcher.EventTargetType.ToAll);
        }

        protected override void VehicleTakeDeadlyDamage()
        {
            base.VehicleTakeDeadlyDamage();
            // Gravity and bound colliders go off at death; Respawn turns them back on.
            rb.useGravity = false;
            foreach (Collider boundCollider in BoundColliders)
            {
                boundCollider.enabled = false;
            }
            PlayPreDeathSound();
            RobotVisualController.Death();
        }

        protected override void ApplyAvailability()
        {
            base.ApplyAvailability();

            // Effects play only when the unit becomes available, not when it becomes unavailable.
            if (! IsAvailable)
                return;

            if (_shaderEffectPlayers == null)
                return;

            ShaderAnimationExtension.PlayEffect(_shaderEffectPlayers);
        }
        
        protected override void CallDeathEvent(int attackerId, GunShellInfo.ShellType shellType)
        {
            // If this GameObject is disabled or destroyed before 1.75 seconds pass, Unity stops
            // the coroutine and the base death event is not raised.
            StartCoroutine(CallDeathEventWithDelay(attackerId, shellType, DEAFAULT_DEATH_ANIMATION_TIME));
        }

        private IEnumerator CallDeathEventWithDelay(int attackerId, GunShellInfo.ShellType shellType, float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            base.CallDeathEvent(attackerId, shellType);
        }

       
        protected void UpdateAnimatorRootMotion()
        {
            // Root-motion ownership holds only while connected to Photon and owned locally.
            _rootMotionController.IsMine = PhotonNetwork.connected && IsMine;
        }

        public void FillBotFields(RobotBotController bot)
        {
            // Transforms, arrays and components are assigned by reference, so the bot shares this
            // robot's visual controller, hierarchy and effect arrays.
            bot.id = id;
            bot.VehicleClass = VehicleClass;
            bot.data = data;
            bot.shotPoint = shotPoint;
            bot.hitPrefab  = hitPrefab;
            bot.explosionPrefab  = explosionPrefab;
            bot.lookPoint = lookPoint;
            bot.cameraEndPoint = cameraEndPoint;
            bot.forCam = forCam;
            bot.shootEffectPoints = shootEffectPoints;
            bot.engineSound = engineSound;
            bot.turretRotationSound = turretRotationSound;
            bot.shotSound = shotSound;
            bot._WeaponReloadSoundsLibrary = _WeaponReloadSoundsLibrary;
            bot.blowSound = blowSound;
            bot.explosionSound = explosionSound;
            bot.respawnSound = respawnSound;
            bot.maxSpeed= maxSpeed;
            bot.centerOfMass = centerOfMass;
            bot.continuousFire = continuousFire;
            bot.shotCorrection = shotCorrection;
            bot.turretRotationSpeedQualifier = turretRotationSpeedQualifier;
            bot.rotationSpeedQualifier = rotationSpeedQualifier;
            bot.interpolationBackTime = interpolationBackTime;
            bot._shaderEffectPlayers =_shaderEffectPlayers;
            bot.gunHeatPerShot=gunHeatPerShot;
            bot.coolingSpeed = coolingSpeed;
            bot._shootOneHandStreakLength = _shootOneHandStreakLength;
            bot.pointInHierarchyForCamera  = pointInHierarchyForCamera;
            bot.pointInHierarchyCameraRootForRotation = pointInHierarchyCameraRootForRotation;
            bot.CameraRotationSpeed  = CameraRotationSpeed;
            bot.LogicHierarchy = LogicHierarchy;
            bot.RobotVisualController = RobotVisualController;
            bot.RobotsSpeeds = RobotsSpeeds;
            bot.SpecialPointsForAimingContainer = SpecialPointsForAimingContainer;
            bot.RobotSpine  = RobotSpine;
            bot.RobotShotPoint  = RobotShotPoint;
            bot.cannonEnd  = cannonEnd;
            bot.InfoAboutShieldPoint  = InfoAboutShieldPoint;
            bot.PreDeathSound = PreDeathSound;
        }
    }
}
