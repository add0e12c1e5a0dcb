/*
 * Repeats a shot cycle, in edit mode too. After timer seconds this system fires, the shell object
 * jumps to this object's position and its particles play. After timerHit more seconds, the shell
 * particles stop and the hit effect plays where the shell got to.
 */
using UnityEngine;

[ExecuteInEditMode]
public class test_ShellShotAutoPlayOLD : MonoBehaviour
{
    public GameObject shellEffect;
    public GameObject hitEffect;
    public Vector3 speed = Vector3.forward * 70;
    public float timer = 3f;
    public float timerHit = 3f;

    byte TakNado = 0;
    float counter1 = 0;
    float counter2 = 0;

    ParticleSystem _ps;
    Vector3 initPosition;
    ParticleSystem _newParSys;
    ParticleSystem _newParSys2;


    // Start is called before the first frame update
    void Start()
    {
        _ps = GetComponent<ParticleSystem>();
        _newParSys = shellEffect.GetComponent<ParticleSystem>();
        _newParSys2 = hitEffect.GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        counter1 += Time.deltaTime;
        // The shell moves every frame along speed in its own local axes, even while waiting, so
        // only the jump at firing fixes its start point.
        shellEffect.transform.Translate(speed * Time.deltaTime);
        if (counter1 >= timer && TakNado == 0) {
            _ps.Play();
            initPosition = _ps.transform.position;
            shellEffect.transform.position = initPosition;
            _newParSys.Play();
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
            hitEffect.transform.position = shellEffect.transform.position;
            _newParSys.Stop();
            _newParSys2.Play();
            TakNado = 0;
        }
    }
}
