/*
 * Also runs in edit mode. It fades the material's _Opacity from 0 up to Opacity over TimeStart
 * seconds, then down to 0 over TimeEnd seconds, and restarts both phases while the Tracking
 * particle system plays.
 */
using UnityEngine;

[ExecuteInEditMode]
public class testFX_Shader_Opacity_Animator : MonoBehaviour
{
    public bool Reload = false;
    public float Opacity;
    public float TimeStart;
    public float TimeEnd;
    public ParticleSystem Tracking;

    private Material mat;

    float _opacityVS;
    float _time1 = 0;
    float _time2 = 0;


    void Start()
    {
        mat = GetComponent<Renderer>().material;
    }

    void Update()
    {
        _time1 = _time1 + Time.deltaTime;

        if (_time1 < TimeStart)
        {
            _opacityVS = (_time1 / TimeStart) * Opacity;
            mat.SetFloat("_Opacity", _opacityVS);
        }
        else if (_time2 < TimeEnd)
        {
            _time2 = _time2 + Time.deltaTime;
            _opacityVS = (1 - (_time2 / TimeEnd)) * Opacity;
            mat.SetFloat("_Opacity", _opacityVS);
        }
        // After both phases end, the last value holds until Tracking plays again.
        if (Tracking.isPlaying)
        {
            _time1 = 0;
            _time2 = 0;
        }
    }
}
