/*
 * Spins the object every frame by RotationAmount degrees per second around its local axes, scaled
 * by the frame time so the rate does not depend on frame rate.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour to rotate an object over time.
/// </summary>
public class RotateBehaviour : MonoBehaviour
{
    public Vector3 RotationAmount;
    
    void Start()
    {
    }

    void Update()
    {
        transform.Rotate(RotationAmount * Time.deltaTime);
    }
}
