/*
 * Each frame, copies the spring settings and vertex mass from this component onto every
 * SpringJoint among its children. It links each joint to this object's rigidbody, and gives this
 * object's collider to each child JointCollision so the vertices stop colliding with it.
 */
using System;
using UnityEngine;

[Serializable]
public class JellyBlock : MonoBehaviour
{
    public float spring;

    public float damper;

    public float maxDistance;

    public float minDistance;

    public float vertexMass;

    public PhysicMaterial bouncy;

    public float xAngleClamp;

    public float yAngleClamp;

    public JellyBlock()
    {
    }

    public virtual void Start()
    {
        var links = this.GetComponentsInChildren(typeof(SpringJoint));
        SpringJoint spring = null;
        foreach (var link in links)
        {
            spring = (SpringJoint)link;
        }
    }

    public virtual void Update()
    {
        var links = this.GetComponentsInChildren(typeof(SpringJoint));
        SpringJoint spring = null;
        foreach (var link in links)
        {
            spring = (SpringJoint)link;
            // Because these values are written again every Update, changes made in the inspector
            // take effect during play.
            spring.spring = this.spring;
            spring.damper = this.damper;
            spring.maxDistance = this.maxDistance;
            spring.minDistance = this.minDistance;
            // All child joints pull toward this one body.
            spring.connectedBody = this.rigidbody;
            // Resetting and freezing rotation keeps each vertex from spinning.
            spring.transform.localRotation = Quaternion.identity;
            spring.rigidbody.freezeRotation = true;
            spring.rigidbody.mass = this.vertexMass;
        }
        var collisions = (JointCollision[])this.GetComponentsInChildren(typeof(JointCollision));
        foreach (var collision in collisions)
        {
            // With no collider on this object, each child keeps its current otherCollider.
            if (null != this.collider)
            {
                collision.otherCollider = this.collider;
            }
        }
    }

    public virtual void Main()
    {
    }
}
