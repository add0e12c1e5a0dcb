/*
 * Records the direction from target to each collision's first contact point in a five-slot ring
 * buffer and sends the buffer to the material's _Array every frame. Each entry's w climbs from 0
 * back to 1 over about two thirds of a second.
 */
using UnityEngine;

public class test_col : MonoBehaviour
{
    Vector3 col_pos;
    Renderer renderer;
    Vector4[] array = new Vector4[5]{new Vector4 (0,0,0,1),new Vector4(0,0,0,1), new Vector4(0,0,0,1), new Vector4(0,0,0,1), new Vector4(0,0,0,1) };
    int count = 0;
    public Transform target;

    private void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        col_pos = contact.point - target.position;
        col_pos = col_pos.normalized;

        // The modulo wraps count, so a sixth hit overwrites the oldest entry.
        array[count] = new Vector4(col_pos.x, col_pos.y, col_pos.z, 0); count = (count + 1) % array.Length;
        
    }

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < 5; i++)
        {
            if (array[i].w < 1f)
            {
                array[i].w += Time.deltaTime*1.5f;
            }
        }
        renderer.material.SetVectorArray("_Array", array);
        
    }
}
