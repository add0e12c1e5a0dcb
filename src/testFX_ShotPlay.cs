/*
 * Declares, under ExecuteInEditMode, inspector fields for a shell object, a hit particle system, a
 * speed, two timers, a path curve and a vertical scale, plus private counters and debug fields.
 */
using UnityEngine;
[ExecuteInEditMode]
public class testFX_ShotPlay : MonoBehaviour
{
    public GameObject shellEffect;
    public ParticleSystem hitEffect;
    public Vector3 speed = Vector3.forward * 70;
    public float timer = 3f;
    public float timerHit = 3f;
    public AnimationCurve path;
    public float ValueY = 3;

    byte TakNado = 0;
    float counter1 = 0;
    float counterShot = 0;
    float counter2 = 0;

    ParticleSystem _ps;
    public Vector3 initPosition;
    public Vector3 shellPosition;

    public float debbug1;
    public Vector3 debbug2;
    float m;
    float d;


    
}
