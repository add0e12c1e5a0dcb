using UnityEngine;

[ExecuteInEditMode]
public class test_SpinningMachineGuns : MonoBehaviour
{
    public Vector3 speed;

    // Update is called once per frame
    void Update()
    {
        // The angles are scaled by frame time, so speed is in degrees per second about each local
        // axis.
        transform.Rotate(speed * Time.deltaTime, Space.Self);
    }
}
