/*
 * Shakes a transform along its local z axis. Each cycle moves it out by _shakeDistance and back
 * within _cycleDuration seconds. New cycles keep starting while less than _effectDuration has
 * passed since the last PlayEffect. Start records the rest position and begins one cycle.
 */
using Assets._11_WWR.ExportedFromTestBranchFromVehicles.RobotsAnimationDemo.Scripts.EffectsController;
using UnityEngine;

public class WigglesEffect : PlayableEffectBase
{
    [SerializeField] private Transform _transformForMove;
    
    [Header("Максимальное смещение")]
    [SerializeField] private float _shakeDistance = 0.15f;

    [Header("Время проигрывания 1 цикла")]
    [SerializeField] private float _cycleDuration = 0.1f;

    [Header("Длительнось проигрывания анимации после вызова")]
    [SerializeField] private float _effectDuration = 1f;

    private Vector3 _startPosition;
    private Vector3 _toPosition;

    private float _timeStartPosition;
    private float _lastCallTime = 0;

    public override void PlayEffect()
    {
        // Only stamps the time, so repeated calls extend the shaking. Because the stamp starts at
        // 0, cycles also keep starting until game time reaches _effectDuration.
        _lastCallTime = Time.time;
    }

    void Start()
    {
        if (_transformForMove == null)
        {
            _transformForMove = transform;
        }
        
        _startPosition = _transformForMove.localPosition;

        StartNewPosChangingCycle();
    }

    void Update()
    {
        // Cycle progress. Example: a 0.1 s cycle with 0.025 s elapsed gives 0.25, and the first
        // half moves halfway out.
        float timeShare = (Time.time - _timeStartPosition) / _cycleDuration;

        if (timeShare > 1)
        {
            // A finished cycle snaps back to rest; the next one starts only inside the effect
            // window.
            _transformForMove.localPosition = _startPosition;

            if (Time.time - _lastCallTime < _effectDuration)
            {
                StartNewPosChangingCycle();
            }
            
        }
        else
        {
            // First half moves out to the offset and second half back, each taking half the cycle.
            _transformForMove.localPosition = timeShare >= 0.5 ? Vector3.Lerp(_toPosition, _startPosition, (timeShare-0.5f) * 2) : Vector3.Lerp(_startPosition, _toPosition , timeShare * 2);
        }
    }
    
    private void StartNewPosChangingCycle()
    {
        _timeStartPosition = Time.time;
        // The offset is always from the recorded rest position, so the shake does not drift.
        _toPosition = _startPosition;
        _toPosition.z += _shakeDistance;
    }
}
