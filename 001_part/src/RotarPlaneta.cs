/*
 * Spins the object around its local up axis continuously.
 */
using UnityEngine;

[System.Serializable]
public class RotarPlaneta : MonoBehaviour
{
    public float speed;

    public RotarPlaneta()
    {
        speed = 5;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // Multiplying by deltaTime makes speed degrees per second; the default 5 turns 5 degrees
        // each second regardless of frame rate.
        gameObject.transform.Rotate(Vector3.up * speed * Time.deltaTime);
    }
}
