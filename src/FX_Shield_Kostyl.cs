using UnityEngine;

[ExecuteInEditMode]
public class FX_Shield_Kostyl : MonoBehaviour
{
    public GameObject Robot;
    public Vector3 PositionShield;
    Vector3 _positionSum;
    GameObject _thisObject;
    // Start is called before the first frame update
    void Start()
    {
        _thisObject = this.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        _positionSum = new Vector3(Robot.transform.position.x + PositionShield.x, Robot.transform.position.y + PositionShield.y, Robot.transform.position.z + PositionShield.z);
        _thisObject.transform.position = _positionSum;
        // The rotation is reset every frame, so the shield keeps the world orientation whatever
        // the robot's rotation is.
        _thisObject.transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
