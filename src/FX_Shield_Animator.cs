/*
 * Also runs in edit mode and feeds the material's _Slice float from a curve, played forward over
 * the first TimeAnimation seconds and backward over the TimeAnimation seconds that end at TimeEnd.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FX_Shield_Animator : MonoBehaviour
{
	[Header("Перезапуск анимации щита")]
    public bool Reload;

	[Header("Время анимации появления/исчезновения")]
	public float TimeAnimation;
	public AnimationCurve SliceAnimationCurve;

	[Header("Время работы щита")]
	public float TimeEnd;

	private Material mat;

	float _time1 = 0;
	float _timeAnimationCurve;
	float _sliceVS = 1;


	void Start () {
		mat = GetComponent<Renderer>().material;
	}
	
	void Update () {
		_time1 = _time1 + Time.deltaTime;

		if ( _time1 <= TimeAnimation)
		{
			float agt = _time1 / TimeAnimation;
			_timeAnimationCurve = SliceAnimationCurve.Evaluate (agt);
				mat.SetFloat("_Slice", _timeAnimationCurve);
		}
		if ( _time1 > (TimeEnd-TimeAnimation) && _time1 <= TimeEnd)
		{
			float agt = 1- ((_time1 - (TimeEnd-TimeAnimation)) / TimeAnimation);
			mat.SetFloat("_Slice", SliceAnimationCurve.Evaluate(agt));
		}

		if (Reload)
		{
			_time1 = 0;
		}
		// Loops the timer after TimeAnimation + 2 seconds, so the backward phase is reached only
		// when TimeEnd - TimeAnimation is below that point.
		if ( _time1 > TimeAnimation+2)
		{
			_time1 = 0;
		}
	}
}
