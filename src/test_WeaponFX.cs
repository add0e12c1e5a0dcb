/*
 * Loops a projectile demo, in edit mode too. A copy of shellEffect spawned at this object travels
 * along z at Speed for LifeTimeShell seconds, with sideways and vertical offsets taken from two
 * curves. Then hitEffect is dropped beneath it and played. After DelayAfterDeath seconds this
 * object's particle system plays and the shell restarts from this object's current position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class test_WeaponFX : MonoBehaviour
{
    [Header("Поля для снаряда и взрыва")]
    public GameObject shellEffect;
    public GameObject hitEffect;

    [Header("Настройка траектории снаряда")]
    public AnimationCurve PathVertical;
    public AnimationCurve PathHorizontal;
    public float Speed = 6;
    public Vector2 PathMultiplier = new Vector2(0, 0);
    public float LifeTimeShell = 5f;
    public float DelayAfterDeath = 5f;


    private Vector3 _initPosition;
    private Vector3 _hitPosition;
    private float _counter1 = 0;
    private float _counter2 = 0;
    private GameObject _thisObject;
    private GameObject _shell;
    private float _verticalCurve;
    private float _horizontalCurve;
    private bool _checkingLife;
	public float Debbug1;
	public bool Debbug2;


    void Start()
    {
        _thisObject = this.gameObject;
        _initPosition = _thisObject.transform.position;
        _shell = Instantiate(shellEffect, _initPosition, Quaternion.identity);

    }
    void ShellMove()
    {
        // Rebuilds the position from the start point each frame instead of stepping it, so the
        // offset ShellPath adds afterwards does not build up across frames.
        Vector3 initPosition = new Vector3(_initPosition.x, _initPosition.y, _initPosition.z + Speed * _counter1);
        _shell.transform.position = initPosition;
    }
    void ShellPath()
    {
        if (_counter1 <= LifeTimeShell)
        { 
            // Curves are sampled over 0 to 1 of the shell's life: with LifeTimeShell 5, 2.5
            // seconds samples 0.5. PathMultiplier then scales the results into world units.
            float valueCurve = _counter1 / LifeTimeShell;
            _horizontalCurve = PathHorizontal.Evaluate(valueCurve);
            _verticalCurve = PathVertical.Evaluate(valueCurve);
        }

        float curvaXmultiplier;
        float curvaYmultiplier;
        curvaXmultiplier = PathMultiplier.x * _horizontalCurve;
        curvaYmultiplier = PathMultiplier.y * _verticalCurve;

        Vector3 shellPosition = new Vector3( curvaXmultiplier, curvaYmultiplier,0);
        _shell.transform.position = _shell.transform.position + shellPosition;
    }
    void HitEffect()
    {
        ParticleSystem hitPS;
        hitPS = hitEffect.GetComponent<ParticleSystem>();
        _hitPosition = _shell.transform.position;
        // The hit is placed at world height 0, straight below the shell's last position.
        _hitPosition.y = 0;
        hitEffect.transform.position = _hitPosition;
        hitPS.Play();
    }


    void Update()
    {
        _counter1 += Time.deltaTime;
        if (_counter1 >= LifeTimeShell && _checkingLife == false)
        {
            HitEffect();
            _checkingLife = true;
        }

        if (_counter1 <= LifeTimeShell) {

        ShellMove();
        ShellPath();
        }
        else
        {
            _counter2 += Time.deltaTime;
			if (_counter2 >= DelayAfterDeath)
			{

				_counter1 = 0;
				_counter2 = 0;
				_checkingLife = false;
				GetComponent<ParticleSystem>().Play();
				// EffectTeleport runs up to its yield right here. It pauses the shell's particles
				// and stores the new start before the next Update's ShellMove jumps the shell
				// back, then resumes play right after that jump.
				StartCoroutine ( EffectTeleport());
			}
        }
    }
	IEnumerator EffectTeleport()
	{
		ParticleSystem shellps;
		shellps = _shell.GetComponent<ParticleSystem>();
		shellps.Pause ();
		_initPosition = this.transform.position;
		for (var i = 0; i < 1; i++) {
			yield return null;
		}
		shellps.Play ();
		Debbug1 = 4;
	}
}
