/*
 * Resets this object's rotation to identity every frame, overriding other rotations.
 */
using UnityEngine;

[System.Serializable]
public class MirarALaCamara : MonoBehaviour
{
    public virtual void Update()
    {
        transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
    }
}
