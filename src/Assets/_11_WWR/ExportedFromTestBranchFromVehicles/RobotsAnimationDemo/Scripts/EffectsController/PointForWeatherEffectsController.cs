/*
 * Keeps weather particle effects following the local player's vehicle. Awake takes an
 * IPositionSynchroniser from the same object. When BattleController already has a vehicle, or
 * later when MainTankAppeared fires, that vehicle becomes the synchroniser's target and every
 * listed particle system plays. Each frame, while the vehicle exists and is available, the
 * synchroniser is asked to sync.
 */
using UnityEngine;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.LogicHierarchy.Synchronisation;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController
{
    public class PointForWeatherEffectsController : MonoBehaviour
    {
        [SerializeField] ParticleSystem[] _effectsForPlay;

        private VehicleController _ourVehicle;
        
        private IPositionSynchroniser _positionSynchroniser;

        private void Awake()
        {
            _positionSynchroniser = GetComponent<IPositionSynchroniser>();
            
            if (BattleController.MyVehicle != null)
            {
                FindMainVehicleAndStartFallowing();
            }
            
            Dispatcher.Subscribe(EventId.MainTankAppeared, OnMainTankAppeared, 3);
        }

        private void OnDestroy()
        {
            // Removes the handler so the dispatcher stops calling into a destroyed component.
            Dispatcher.Unsubscribe(EventId.MainTankAppeared, OnMainTankAppeared);
        }
        
        private void Update()
        {
            // Nothing is synced before a vehicle has been found or while it is unavailable.
            if (_ourVehicle != null && _ourVehicle.IsAvailable)
            {
                _positionSynchroniser.Synchronise();
            }
        }

        private void OnMainTankAppeared(EventId id, EventInfo ei)
        {
            FindMainVehicleAndStartFallowing();
        }

        private void FindMainVehicleAndStartFallowing()
        {
            // A later MainTankAppeared replaces the target and plays the effects again.
            _ourVehicle = BattleController.MyVehicle;
            
            _positionSynchroniser.SetTarget(_ourVehicle.transform);

            PlayEffects();
        }

        private void PlayEffects()
        {
            foreach (var effect in _effectsForPlay)
            {
                effect.Play();
            }
        }
    }
}
