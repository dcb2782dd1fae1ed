/*
 * Each frame, tells the physics engine to ignore contacts between this object's collider and
 * otherCollider, once that reference has been assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class JointCollision : MonoBehaviour
{
    public Collider otherCollider;

    public JointCollision()
    {
    }

    public virtual void Update()
    {
        if (null != this.otherCollider)
        {
            Physics.IgnoreCollision(this.collider, this.otherCollider);
        }
    }

    public virtual void Main()
    {
    }
}
