/*
 * Makes a ground particle effect follow this object horizontally at its original height. It plays
 * while the object is no higher than maxPosition.y above its start and stops above that, and its
 * emitter radius shrinks linearly as the object rises.
 */
using UnityEngine;

public class test_ShuttleLanding : MonoBehaviour
{
    public ParticleSystem _ps;
    Vector3 originalScale;
    public Vector3 maxPosition;
    Vector3 startVector;
    Vector3 initPositionForParticles;
    public float initRadius;
    ParticleSystem.ShapeModule shapeModule;


    // Start is called before the first frame update
    void Start()
    {
        startVector = transform.position;
        initPositionForParticles = _ps.transform.position;
        shapeModule = _ps.shape;
    }

    // Update is called once per frame
    void Update()
    {
        // With initRadius 10, maxPosition.y 20 and particle height 0, an object at height 10 gives
        // 10 * 10 / 20 = 5. The radius is written only while the result exceeds 1, so near the top
        // it keeps its last value.
        float fuck = (initRadius* (maxPosition.y + initPositionForParticles.y - transform.position.y) / (maxPosition.y + initPositionForParticles.y));
        if (fuck > 1)
        {
            shapeModule.radius = (initRadius * (maxPosition.y + initPositionForParticles.y - transform.position.y) / (maxPosition.y + initPositionForParticles.y));
        }
        Debug.Log((initRadius * (maxPosition.y + initPositionForParticles.y - transform.position.y) / (maxPosition.y + initPositionForParticles.y)).ToString());
        _ps.gameObject.transform.position = new Vector3(gameObject.transform.position.x, initPositionForParticles.y, gameObject.transform.position.z);


        if (maxPosition.y + startVector.y < transform.position.y)
        {
            if (_ps.isPlaying)
                _ps.Stop();
        }
        if (maxPosition.y + startVector.y >= transform.position.y)
        {
            if (!_ps.isPlaying)
                _ps.Play();
        }
    }
}
