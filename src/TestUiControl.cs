/*
 * Registers a listener on this object's transform at start so touch can scale and rotate it.
 */
using UnityEngine;
using PRIDALIN;

public class TestUiControl : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

        transform.AddScaleAndRotateListener();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
