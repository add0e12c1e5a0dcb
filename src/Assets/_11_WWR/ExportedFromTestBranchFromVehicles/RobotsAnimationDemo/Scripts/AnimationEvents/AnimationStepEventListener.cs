/*
 * Plays per-leg footstep particle effects and step sounds from animation events on a robot. Awake
 * runs Init only when the graphics check for the high-quality level passes. Init builds one step
 * player and one after-step player per leg base, each wrapping an effect instantiated under that
 * leg. The animation events then index these arrays by leg id, and the step sound plays only when
 * the step effect actually fired, so both share the same throttle.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController.Steps;
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.Sounds;
using Scripts.HelpTools;
using UnityEngine;
using GraphicsLevel = EffectQualitySettings.GraphicQualities;

namespace Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.AnimationEvents
{
    public class AnimationStepEventListener : CompenentWitVehicleClassSpecification
    {
        /// <summary>
        /// Lowest graphics level at which step effects and sounds are used.
        /// </summary>
        private const GraphicsLevel MIN_QUALITY_SETTINGS = GraphicsLevel.highQuality;

        [SerializeField]
        [Header("Эффект одинаковый для всех ног одного робота")]
        private StepVisualEffectsLibrary _stepEffectsLibrary;

        [SerializeField]
        private StepSoundLibrary _stepSoundLibrary;

        [SerializeField]
        [Header("Порядок имеет значение !!!")]
        [Tooltip("Id ноги из события о шаге будет сопоставлен с положением в массиве")]
        private Transform[] LegBases;

        private IEffectPlayerWithCallingCd[] _stepEffectPlayersWithCallingCd;

        private IEffectPlayerWithCallingCd[] _afterStepEffectPlayersWithCallingCd;

        /// <summary>
        /// When false, the player arrays are never created, and both event handlers return before
        /// touching them.
        /// </summary>
        private bool _isActiveForActualQuality;

        private void Awake()
        {
            _isActiveForActualQuality = MIN_QUALITY_SETTINGS.IsActiveForActualSettings();

            if(_isActiveForActualQuality)
            {
                Init();
            }
        }

        private void Init()
        {
            // Requires a VehicleController on the same object; its class picks which prefabs the
            // library supplies.
            VehicleClass vehiclesClass = GetComponent<VehicleController>().VehicleClass;

            // Must run before the GetStepEffectForType and GetAfterStepEffectForType calls below.
            _stepEffectsLibrary.FindEffectsForMap();

            _stepEffectPlayersWithCallingCd = new IEffectPlayerWithCallingCd[LegBases.Length];
            _afterStepEffectPlayersWithCallingCd = new IEffectPlayerWithCallingCd[LegBases.Length];

            for (int i = 0; i < _stepEffectPlayersWithCallingCd.Length; i++)
            {
                var effectObj = Instantiate(_stepEffectsLibrary.GetStepEffectForType(vehiclesClass), LegBases[i]);
                var particles = effectObj.GetComponent<ParticleSystem>();
                _stepEffectPlayersWithCallingCd[i] = new EffectPlayerWithCallingCd(particles);

                var effectObj2 = Instantiate(_stepEffectsLibrary.GetAfterStepEffectForType(vehiclesClass), LegBases[i]);
                var particles2 = effectObj2.GetComponent<ParticleSystem>();
                _afterStepEffectPlayersWithCallingCd[i] = new EffectPlayerWithCallingCd(particles2);
            }
        }

        public void FootStepAnimEvent(int legId)
        {
            if (!_isActiveForActualQuality)
            {
                return;
            }

            // PlayStepEffect returns false during the player's cooldown, and the sound is skipped
            // in that case too.
            if (_stepEffectPlayersWithCallingCd[legId].PlayStepEffect())
            {
                AudioDispatcher.PlayClipAtPosition(_stepSoundLibrary.GetClipForPlayingByVehicleClass(_class), LegBases[legId].position);
            }
        }

        public void AfterFootStepAnimEvent(int legId)
        {
            if (!_isActiveForActualQuality)
            {
                return;
            }

            // No sound here; only the after-step particles play, with their own cooldown.
            _afterStepEffectPlayersWithCallingCd[legId].PlayStepEffect();
        }
    }
}
