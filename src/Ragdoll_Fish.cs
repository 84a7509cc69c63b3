/*
 * Stops this object's layer from colliding with the Ragdoll layer, and spawns particle when the
 * object enters a trigger named "WaterBlue".
 */
using UnityEngine;

public class Ragdoll_Fish : MonoBehaviour
{
    
    public GameObject particle;

    public Ragdoll_Fish()
    {
    }

    public virtual void Start()
    {
        // IgnoreLayerCollision applies to every object on both layers, not only to this one.
        Physics.IgnoreLayerCollision(gameObject.layer, LayerMask.NameToLayer("Ragdoll"));
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        Debug.Log("other: " + other.gameObject.name);
        if (other.gameObject.name != "WaterBlue")
        {
            return;
        }
        Vector3 pos = transform.position;
        // The particle keeps the fish's x and z, but its height is fixed at 0.8.
        pos.y = 0.8f;
        Instantiate(particle, pos, Quaternion.identity);
    }

    public virtual void Main()
    {
    }
}
