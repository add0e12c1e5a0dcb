using UnityEngine;

[ExecuteInEditMode]
public class test_WeaponAutoPlay : MonoBehaviour
{
    ParticleSystem _ps;

    public float timer = 0.1f;

    private float counter;

    // Start is called before the first frame update
    void Start()
    {
        _ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;
        // Play restarts the system every timer seconds; the counter drops back to zero, so any
        // overshoot is not carried forward.
        if (counter >= timer)
        {
            counter = 0;
            _ps.Play();
        }
    }
}
