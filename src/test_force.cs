/*
 * Pushes this rigidbody once at start with a force of 1000 along negative z, and destroys the
 * object on its first collision.
 */
using UnityEngine;

public class test_force : MonoBehaviour
{
    Rigidbody rb;
    // Start is called before the first frame update
    void Start()
    {
        Vector3 forceMissile = new Vector3(Random.Range(-0f,0f), Random.Range(-0f, 0f), -1000f);
        rb = GetComponent<Rigidbody>();
        rb.AddForce(forceMissile);
    }

    void FixedUpdate()
    {
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        Destroy(gameObject);
    }
}
