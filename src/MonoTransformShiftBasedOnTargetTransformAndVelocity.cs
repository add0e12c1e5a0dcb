/*
 * Moves a camera point sideways in response to how the target vehicle is steered and how its
 * facing lines up with the camera root. While the vehicle is available, FixedUpdate turns the
 * control input and a direction projection into a shift value clamped to [-1, 1] and pushes it
 * into a delay buffer. CustomLateUpdate, called from outside, reads the buffered value and scales
 * it by the battle setting. ApplyParametr then smooth-damps the local position and optionally sets
 * a rotation. The velocity history sum, divided by its running maximum, sets how strongly the
 * projection counts.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.CameraMoveEffects;
using UnityEngine;

public sealed class MonoTransformShiftBasedOnTargetTransformAndVelocity : MonoBehaviour
{
    [Header("Точка для вычисления плоскости экрана (RootBatteleCamera)")]
    [SerializeField]
    private Transform _robotCameraMainRoot;

    [Header("Объект на перемещение которого реагировать")]
    [SerializeField]
    private Transform _target;
    [Header("Rigidbody объекта, скорость которого будет влиять на интенсивность сдвига")]
    [Tooltip("Обычно тот же объект, что и Target")]
    [SerializeField]
    private Rigidbody _targetRb;
    [SerializeField]
    private VehicleController _targetVehicle;


    [Header("Направление сдвига")]
    public Vector3 _shiftDirect;
    [Header("Направление вектора, который будем брать у цели")]
    [SerializeField]
    private TransformAndDirectionFunctions.Direct _directOrigin;
    [Header("Направление вектора, на который будет производиться проекция")]
    [SerializeField]
    private TransformAndDirectionFunctions.Direct _directForNormal;


    [Header("Интервал подвижности камеры")]
    public Vector2 _moveFrame;
#pragma warning disable
    [Space(25)]
    [SerializeField]
    private TransformAndDirectionFunctions.Direct _rotationDirect;
#pragma warning restore

    public Transform PointForRotation;
    public Vector2 RotationFrame;


    /// <summary> Скорость сдвига </summary>
#pragma warning disable
    [Header("Скорость сдвига")]
    [SerializeField]
    private float _maxStepInValuesStack = float.PositiveInfinity;

    /// <summary> Размер стека для значений сдвига </summary>
    [Header("Размер стека для значений сдвига")]
    [Tooltip("Влияет на задержку между передвижением цели и реакцией на это перемещение")]
    [SerializeField]
    private int _stackShift = 4;

    /// <summary> Размер стека для значений скорости </summary>
    [Header("Размер стека для значений скорости")]
    [SerializeField]
    private int _stackVelocityHistory = 25;
    [SerializeField]
    private float _smoothTime = 0.2f;
    /// <summary>
    /// Always 1 / _maxVelocityHistorySumm, kept in step by the property setter.
    /// </summary>
    private float _modifiedShiftCoeff;
    private IMemoryArray<float, float> _shiftsWithDelay;
    private IMemoryArray<float, float> _velocityHistory;
    [SerializeField]
    private float _maxVelocityHistorySumm;
    private Vector3 _refForPos;
#pragma warning restore

    private void Awake()
    {
        Initialization();
    }

    public void CustomLateUpdate()
    {
        // Reads the buffer's oldest value rather than the newest, so the camera reacts to earlier
        // FixedUpdate results.
        ApplyParametr(_shiftsWithDelay.GetOldestElement() * BattleSettings.Instance.CoeffForBattleCameraShifts);
    }

    /// <summary>
    /// The sign picks the frame component and the magnitude scales it. Example: with _moveFrame (2,
    /// 4), 0.5 gives 4 * 0.5 = 2 and -0.5 gives 2 * 0.5 = 1. The result then multiplies
    /// _shiftDirect, so the offset's direction comes from the signs stored in _moveFrame.
    /// </summary>
    private void ApplyParametr(float parametr)
    {
        float shiftLength = 0;

        if (parametr > 0)
        {
            shiftLength += _moveFrame.y * parametr;
        }
        else
        {
            shiftLength += _moveFrame.x * (-parametr);
        }

        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, shiftLength * _shiftDirect, ref _refForPos, _smoothTime);

        // Rotation is optional; without a rotation point only the position moves.
        if (!PointForRotation)
        {
            return;
        }

        float rotationLength = 0;

        if (parametr > 0)
        {
            rotationLength += RotationFrame.y * parametr;
        }
        else
        {
            rotationLength += RotationFrame.x * (-parametr);
        }

        // Only the up and right directions rotate: up writes the negated length to local X, and
        // right writes it to local Y. Any other value leaves the rotation alone.
        if (_rotationDirect == TransformAndDirectionFunctions.Direct.up)
        {
            var angles = PointForRotation.localEulerAngles;
            PointForRotation.localEulerAngles = new Vector3(-rotationLength, angles.y, angles.z);
        }
        else if (_rotationDirect == TransformAndDirectionFunctions.Direct.right)
        {
            var angles = PointForRotation.localEulerAngles;
            PointForRotation.localEulerAngles = new Vector3(angles.x, rotationLength, angles.z);
        }
    }

    private void FixedUpdate()
    {
        // No shift values are recorded while the vehicle is missing or unavailable, so the buffer
        // keeps its last contents.
        if (!_targetVehicle || !_targetVehicle.IsAvailable)
        {
            return;
        }

        ShiftsUpdate();
    }

    private void Initialization()
    {
        _shiftsWithDelay = new MemoryArrayFloat(_stackShift);
        _velocityHistory = new MemoryArrayFloat(_stackVelocityHistory);
        // Starts the maximum at half the history length, e.g. 0.5 * 25 = 12.5, so the coefficient
        // starts at 0.08.
        MaxVelocityHistorySumm = 0.5f * _stackVelocityHistory;
    }

    /// <summary>
    /// The setter recomputes the coefficient. The maximum only rises, since ShiftsUpdate assigns it
    /// only when the current sum is larger.
    /// </summary>
    private float MaxVelocityHistorySumm
    {
        get
        {
            return _maxVelocityHistorySumm;
        }
        set
        {
            _maxVelocityHistorySumm = value;
            _modifiedShiftCoeff = 1 / _maxVelocityHistorySumm;
        }
    }

    private void ShiftsUpdate()
    {
        float yAxisControl = Mathf.Abs(_targetVehicle.YAxisControl);
        float xAxisControl = Mathf.Abs(_targetVehicle.XAxisControl);

        float velocity = 0;

        // The guard avoids dividing by a near-zero sum. The chosen axis is weighted by its share
        // of the input: with the right direction, x = 0.6 and y = 0.2 give 0.6 * 0.6 / 0.8 = 0.45.
        if (xAxisControl + yAxisControl > 0.01f)
        {
            velocity = _directForNormal == TransformAndDirectionFunctions.Direct.right
                 ? xAxisControl * (xAxisControl / (xAxisControl + yAxisControl))
                 : yAxisControl * (yAxisControl / (yAxisControl + xAxisControl));
        }

        // Input while the leg move system is off counts as standing still.
        if (!_targetVehicle.LegMoveSystemIsOn)
        {
            velocity = 0;
        }

        _velocityHistory.AddNew(Mathf.Clamp01(velocity));

        if (MaxVelocityHistorySumm < _velocityHistory.GetSumm())
        {
            MaxVelocityHistorySumm = _velocityHistory.GetSumm();
        }


        Vector3 directFromTarget = TransformAndDirectionFunctions.GetCustomDirectForTransform(_target, _directOrigin);
        var directForNormal= TransformAndDirectionFunctions.GetCustomDirectForTransform(_robotCameraMainRoot, _directForNormal);

        float shiftParametr = Vector3.Project(directFromTarget, directForNormal).magnitude;

        // After the update above, the history sum times 1 / max is at most 1. A long run of full
        // input lets the projection count fully, and recent stillness weakens it.
        float shiftForce = shiftParametr * _modifiedShiftCoeff * _velocityHistory.GetSumm();

        // Directions more than 90 degrees apart flip the sign, which makes ApplyParametr use the x
        // side of the frame.
        if (Vector3.Angle(directFromTarget, directForNormal) > 90f)
        {
            shiftForce *= -1;
        }

        shiftForce = Mathf.Clamp(shiftForce, -1, 1);

        _shiftsWithDelay.AddNew(shiftForce);
    }

    private void OnValidate()
    {
        // A target outside this object's root hierarchy is replaced by the root, and its Rigidbody
        // and VehicleController are fetched again.
        if (_target == null || (_target != transform.root && _target.root != transform.root))
        {
            _target = transform.root;
            _targetRb = _target.GetComponent<Rigidbody>();
            _targetVehicle = _target.GetComponent<VehicleController>();
        }

        // Fills either reference from the target when it is still unset.
        _targetRb = _targetRb ?? _target.GetComponent<Rigidbody>();
        _targetVehicle = _targetVehicle ?? _target.GetComponent<VehicleController>();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Red shows the reach for positive values, blue for negative ones.
        Gizmos.DrawRay(transform.position, _shiftDirect * _moveFrame.y);

        Gizmos.color = Color.blue;

        Gizmos.DrawRay(transform.position, _shiftDirect * _moveFrame.x);
    }
}
