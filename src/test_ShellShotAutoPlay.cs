/*
 * Loops a shot, in edit mode too. For timer seconds the shell moves along z at speed.z from this
 * object's position, with its height following path scaled by ValueY. Then this system and the
 * shell play, and timerHit seconds later the hit effect is placed at the shell and played before
 * the cycle restarts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class test_ShellShotAutoPlay : MonoBehaviour
{
    public ParticleSystem shellEffect;
    public ParticleSystem hitEffect;
    public Vector3 speed = Vector3.forward * 70;
    public float timer = 3f;
    public float timerHit = 3f;
    public AnimationCurve path;
    public float ValueY = 3;

    byte TakNado = 0;
    float counter1 = 0;
    float counter2 = 0;

    ParticleSystem _ps;
    public Vector3 initPosition;
    public Vector3 testPosition = new Vector3(0, 0, 0);

    public float debbug1;
    public Vector3 debbug2;
    float m;
    float d;
    public Vector3 curva;

    void Init()
    {
        _ps = GetComponent<ParticleSystem>();
        initPosition = _ps.transform.position;
    }

    // Update is called once per frame
    void Update()
    {

        // The start is re-read every frame, so moving this object moves the whole trajectory.
        Init();        
        counter1 += Time.deltaTime;      
        // Past timer the curve is no longer sampled, so the height freezes at its last value while
        // z keeps growing.
        if (counter1 <= timer)
        {
            d = counter1 / timer;
            m = path.Evaluate(d);
        }

        testPosition.x = initPosition.x;
        curva.y = ValueY * m;
        testPosition.z = initPosition.z + speed.z * counter1;
        testPosition.y = initPosition.y + curva.y;
            

     
        shellEffect.transform.position = testPosition;




        if (counter1 >= timer && TakNado == 0) {
            _ps.Play();
            shellEffect.Play();
            TakNado = 1;
        }
        if (TakNado == 1)
        {
            counter2 += Time.deltaTime;
        }
        if (counter2>= timerHit && TakNado == 1)
        {
            counter1 = 0;
            counter2 = 0;
            hitEffect.transform.position = testPosition;
            shellEffect.Play();
            hitEffect.Play();
            TakNado = 0;
        }

        debbug1 = m;
        debbug2 = shellEffect.transform.position;
    }
}
