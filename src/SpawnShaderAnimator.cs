/*
 * After PlaySpawnEffect is called, moves the material's _Slice float linearly from the minimum to
 * the maximum value over _duration seconds, then idles until it is called again.
 */
using UnityEngine;

[System.Obsolete("Use one of ShaderAnimationBase instead")]
public class SpawnShaderAnimator : MonoBehaviour
{
    private const string ShaderParametrName = "_Slice";
    [SerializeField] private float _duration = 1;

    [SerializeField] private float _minParametrValue = -3.31f;

    [SerializeField] private float _maxParametrValue = 7.62f;

    private Material _mat;
    private float _timer;
    private bool _needAnim;

    private void Awake()
    {
        _mat = GetComponent<Renderer>().material;
    }

    private void Update()
    {
        if (!_needAnim)
            return;

        _timer += Time.deltaTime;

        // Clamping to _duration makes the last frame write exactly the maximum value before the
        // animation stops.
        if (_timer >= _duration)
        {
            _timer = _duration;
            _needAnim = false;
        }

        var value = Mathf.Lerp(_minParametrValue, _maxParametrValue, _timer / _duration);

        _mat.SetFloat(ShaderParametrName, value);
    }


    public void PlaySpawnEffect()
    {
        _timer = 0;
        _needAnim = true;
    }
}
