/*
 * One second after Start, resets this object's rotation to zero Euler angles.
 */
using UnityEngine;

public class RotationControl : MonoBehaviour 
{
    void
                Start()
    {
        Invoke("SetDefault", 1);
    }

    void SetDefault()
    {
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }
}
