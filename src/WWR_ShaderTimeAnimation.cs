/*
 * For lifeTime seconds, writes minus the elapsed fraction of lifeTime into the named material
 * float, so it goes from near 0 toward -1. It destroys the object destroyTime seconds later when
 * allowed, and restarts while Reload is set.
 */
using UnityEngine;

public class WWR_ShaderTimeAnimation : MonoBehaviour
{
	[Header("Перезапуск анимации")]
    public bool Reload = false;

	public bool DestroyThisObject = false;

	[Header("Время проигрывания анимации")]
 	public float lifeTime = 1f;
	[Header("Имя переменной в которую передаем")]
	public string variablesName = "variables name";
	[Header("Таймер для выключения эффекта")]
	public float destroyTime = 1f;

	private Material mat;

	float _time = 0;

	void Start () {
		mat = GetComponent<Renderer>().material;
	}
	
	void Update () {
		_time = _time + Time.deltaTime;

		float _destrCoolDown = -(_time / lifeTime);

		if ( _time < lifeTime)
		{
		mat.SetFloat(variablesName, _destrCoolDown);
		}
		if (_time > destroyTime + lifeTime && DestroyThisObject)
		{
		Destroy( gameObject);
		}
		if (Reload)
		{
		_time = 0;
		}
	}
}
