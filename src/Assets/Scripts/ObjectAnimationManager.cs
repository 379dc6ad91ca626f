/*
 * Spins the object about all three axes at rotationSpeed degrees per second.
 */
using UnityEngine;

public class ObjectAnimationManager : MonoBehaviour
{
    public float rotationSpeed = 4f;

    private void Update()
    {
        transform.Rotate(Vector3.one * rotationSpeed * Time.deltaTime);
    }
}
