using UnityEngine;

public class test_MovePosition : MonoBehaviour
{
    public Vector3 speed;

    // Update is called once per frame
    void Update()
    {
        // The offset scales with frame time, so speed is in units per second.
        transform.position = transform.position + speed * Time.deltaTime;
    }
}
