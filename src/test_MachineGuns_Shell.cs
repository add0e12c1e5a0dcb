/*
 * Each frame, in edit mode too, sets this particle system's start lifetime to the local z distance
 * to ReadTransform divided by the constant start speed, so particles at that speed live just long
 * enough to cover it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class test_MachineGuns_Shell : MonoBehaviour
{
    public GameObject ReadTransform;
    public Vector3 debugPath;
    public float debugLife;
    ParticleSystem ps;
    Vector3 startPosition;
    Vector3 endPosition;
    float path;





    // Start is called before the first frame update
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        

    }

    // Update is called once per frame
    void Update()
    {
        startPosition = ps.transform.localPosition;
        endPosition = ReadTransform.transform.localPosition;
        // Only z is compared, and each position is local to its own parent.
        path = endPosition.z - startPosition.z;

        var mainModuleforLife = ps.main;
        var mainModuleforSpeed = ps.main;
        mainModuleforLife.startLifetime  = path / mainModuleforSpeed.startSpeed.constant;
        debugPath = startPosition;
        debugLife = mainModuleforLife.startLifetime.constant;
    }





}
