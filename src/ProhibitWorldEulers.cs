/*
 * Each LateUpdate eases the world rotation toward identity, using a rate picked at random between
 * 4 and 20 that overwrites Speed.
 */
using UnityEngine;

public class ProhibitWorldEulers : MonoBehaviour
{
    Transform myTransform;
    public float Speed = 4;

    void Start()
    {
        myTransform = transform;
    }
    void LateUpdate()
    {
       
Speed = Random.Range(4f,20f);

 myTransform.rotation = Quaternion.Lerp(myTransform.rotation,Quaternion.identity, 
        Time.deltaTime * Speed);
    }
}
