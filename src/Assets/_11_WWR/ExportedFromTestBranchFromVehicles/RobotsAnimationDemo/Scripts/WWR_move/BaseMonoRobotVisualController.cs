using UnityEngine;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.WWR_move
{
    /// <summary>
    /// The robot's visual side: walks its animator, turns the body to the move direction, turns the spine
    /// after the camera and plays each hand's weapon.
    /// </summary>
    public class BaseMonoRobotVisualController : MonoBehaviour
    {
        [SerializeField] private BaseRobotAnimator _robotAnimator;
        [SerializeField] private Transform _spine;
        [SerializeField] private WeaponWWR _rightHandWeapon = new WeaponWWR { hand = WeaponHand.Right, type = UsualWeaponTypes.Cannon };
        [SerializeField] private WeaponWWR _leftHandWeapon = new WeaponWWR { hand = WeaponHand.Left, type = UsualWeaponTypes.Cannon };
        [SerializeField] private Transform _weaponInRightHandShotPoint;
        [SerializeField] private Transform _weaponInLeftHandShotPoint;

        /// <summary>
        /// Degrees per second the body turns to the move direction.
        /// </summary>
        [SerializeField] private float _bodyRotationSpeed = 180;

        private RobotSpeedContainer _speedBorders;
        private float _animationSpeed = 1;
        private float _spineRotationSpeed;
        private Quaternion _spineDefaultRotation;

        // Spine and body turns since the last reset, in degrees around the up axis.
        private float _spineRotation;
        private float _bodyRotation;

        public void SetSpeedBorders(RobotSpeedContainer speedBorders)
        {
            _speedBorders = speedBorders;
        }

        public void Init()
        {
            _spineDefaultRotation = _spine.localRotation;
            ResetAllToDefault();
        }

        /// <summary>
        /// The walk animation plays at the speed that covers this many meters per second, kept within the borders.
        /// </summary>
        public void SetMoveSpeedInMetersPerSeconds(float metersPerSecond)
        {
            _animationSpeed = Mathf.Clamp(metersPerSecond / _speedBorders.AnimationMetersPerSecond,
                _speedBorders.MinAnimationSpeed, _speedBorders.MaxAnimationSpeed);
        }

        /// <summary>
        /// The spine turns at the given percentage of the camera's speed (degrees per second).
        /// </summary>
        public void BindSpineRotationSpeedToCamRotationSpeed(float camRotationSpeed, float spineRotationPercentagesSpeed)
        {
            _spineRotationSpeed = camRotationSpeed * spineRotationPercentagesSpeed / 100f;
        }

        /// <summary>
        /// Walks toward a world direction; a zero direction stops.
        /// </summary>
        public void MoveInDirection(Vector3 direction)
        {
            direction.y = 0;
            if (direction.sqrMagnitude < 0.01f)
            {
                _robotAnimator.MoveForwardOff();
                return;
            }

            float turn = Mathf.MoveTowards(0, Vector3.SignedAngle(transform.forward, direction, Vector3.up), _bodyRotationSpeed * Time.deltaTime);
            transform.Rotate(Vector3.up, turn, Space.World);
            _bodyRotation += turn;

            _robotAnimator.SetMoveSpeed(_animationSpeed);
            _robotAnimator.MoveForwardOn();
        }

        /// <summary>
        /// Turns the spine toward the camera's turn since the last reset, at the bound speed; the body's own turn is taken off.
        /// </summary>
        public void RotateSpineToValue(float value)
        {
            _spineRotation = Mathf.MoveTowards(_spineRotation, value, _spineRotationSpeed * Time.deltaTime);
            _spine.localRotation = Quaternion.AngleAxis(_spineRotation - _bodyRotation, Vector3.up) * _spineDefaultRotation;
        }

        public void UseRightWeapon()
        {
            _robotAnimator.WeaponUsing(_rightHandWeapon);
        }

        public void UseLeftWeapon()
        {
            _robotAnimator.WeaponUsing(_leftHandWeapon);
        }

        public Transform GetWeaponInRightHandShotPoint()
        {
            return _weaponInRightHandShotPoint;
        }

        public Transform GetWeaponInLeftHandShotPoint()
        {
            return _weaponInLeftHandShotPoint;
        }

        public void Death()
        {
            _robotAnimator.Death();
        }

        public void ResetAllToDefault()
        {
            transform.Rotate(Vector3.up, -_bodyRotation, Space.World);
            _spineRotation = 0;
            _bodyRotation = 0;
            _spine.localRotation = _spineDefaultRotation;
            _robotAnimator.ResetAllToDefault();
        }
    }
}
