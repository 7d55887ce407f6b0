/*
 * Starts at a random roll around the z axis, then spins 30 degrees per second.
 */
using UnityEngine;

public class randomRot : MonoBehaviour
{
    void Start()
    {
        transform.LookAt(transform.position + Vector3.forward, Random.insideUnitCircle * 40000);
    }

    void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * 30);
    }
}
