using UnityEngine;

namespace Battle.VehicleControllers.VehiclesComponents
{
    /// <summary>
    /// Root motion moves only the robot this client owns; other copies are placed by the network.
    /// </summary>
    public class RootMotionController
    {
        private readonly Animator _animator;
        private bool? _appliedIsMine;

        public RootMotionController(Animator animator)
        {
            _animator = animator;
        }

        public bool IsMine { get; set; }

        /// <summary>
        /// Applies a change of IsMine only, so that the animator's own switches (falling) are not undone every frame.
        /// </summary>
        public void UpdateValue()
        {
            if (_appliedIsMine == IsMine)
                return;

            _animator.applyRootMotion = IsMine;
            _appliedIsMine = IsMine;
        }
    }
}
