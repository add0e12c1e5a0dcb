/*
 * When particles collide, asks the colliding object's particle system for its collision events
 * against obj and logs each intersection point, reusing the one list created in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class Collis_Event : MonoBehaviour
{
    ParticleSystem ps;
    public GameObject obj;
    List<ParticleCollisionEvent> collisionEvents;

    void Start()
    {
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    void OnParticleCollision(GameObject other)
    {
        ps = other.GetComponent<ParticleSystem>();
        ps.GetCollisionEvents(obj, collisionEvents);
        for (int i = 0; i < collisionEvents.Count; i++)
        {
            Debug.Log(collisionEvents[i].intersection);
        }
    }
}
