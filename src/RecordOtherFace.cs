/*
 * Lets the user drag reference markers over a face image and copies their x and y onto the eye,
 * lips and nose meshes each frame. On key C or when doCreateUV is set, it rewrites those meshes'
 * UVs to their screen positions as seen by cam, disables itself and enables another script.
 * DelayCalls then detaches the parent hierarchy and keeps it through a scene load. Once the new
 * scene has a RealFacePosition object, the hierarchy is reparented there, other objects are
 * notified, and the old face objects are destroyed.
 */
using UnityEngine;

public class RecordOtherFace : MonoBehaviour {
    /// <summary>
    /// Set by MakeTrue or directly; the next Update then writes the UVs.
    /// </summary>
    public bool doCreateUV;
    /// <summary>
    /// Scene objects looked up by name in Start and used by every later method.
    /// </summary>
    GameObject Eye_Left_Front, Eye_Ref_Left, Eye_Right_Front, Eye_Ref_Right,
    Lips,
           Face_Ref, Nose, Nose_Ref,
           EyePupil_Left,
           EyePupil_Right;

    public Camera cam;
    /// <summary>
    /// Enabled once the UVs have been written.
    /// </summary>
    public MonoBehaviour scriptToActivte;
    Transform OtherFace;

    public Renderer Face;
    public Material blurMat;
    /// <summary>
    /// Destroyed in CheckRepeatitive when the hierarchy reaches the new scene.
    /// </summary>
    public static GameObject OldFace;

    // Use this for initialization
    void Start() {
        Eye_Left_Front = GameObject.Find("Eye_Left_Front");
        Eye_Ref_Left = GameObject.Find("Eye_Ref_Left");
        Eye_Right_Front = GameObject.Find("Eye_Right_Front");
        Eye_Ref_Right = GameObject.Find("Eye_Ref_Right");
        Lips = GameObject.Find("Lips");
        Face_Ref = GameObject.Find("Face_Ref");
        Nose = GameObject.Find("Nose");
        Nose_Ref = GameObject.Find("Nose_Ref");
        EyePupil_Left = GameObject.Find("EyePupil_Left");
        EyePupil_Right = GameObject.Find("EyePupil_Right");
        OtherFace = GameObject.Find("OtherFace").transform;


        // Clears existing drag listeners, points the manager at the Camera_RealExp camera, then
        // registers the four reference markers and the face for dragging, scaling and rotating.
        PRIDALIN.TouchDragManager.Instance.RemoveAllDragListeners();
        PRIDALIN.TouchDragManager.Instance.SetCamera(GameObject.Find("Camera_RealExp").camera);
        Eye_Ref_Left.transform.AddDragListener();
        Eye_Ref_Right.transform.AddDragListener();
        Face_Ref.transform.AddDragListener();
        Nose_Ref.transform.AddDragListener();

        OtherFace.AddScaleAndRotateListener();
    }


    void MakeTrue()
    {
        doCreateUV = true;
    }

	// Update is called once per frame
	void Update () 
    {
        // Face copies OtherFace's scale, rotation and x/y position but keeps its own z depth.
        Face.transform.localScale = OtherFace.localScale;
        Face.transform.eulerAngles = OtherFace.localEulerAngles;
        float z = Face.transform.position.z;
        Vector3 newFacePosition = OtherFace.position;
        newFacePosition.z = z;
        Face.transform.position = newFacePosition;

        if(PRIDALIN.InputX.GetKeyDown(KeyCode.C) || doCreateUV)
        {
            // Disabling first means the UVs are written only once, and the marker copying in the
            // else branch stops.
            enabled = false;
            SetUVWrtToScreen(Eye_Left_Front.transform, cam);
            SetUVWrtToScreen(Eye_Right_Front.transform, cam);
            SetUVWrtToScreen(Lips.transform, cam);
            SetUVWrtToScreen(Nose.transform, cam);
            SetUVWrtToScreen(EyePupil_Left.transform, cam);
            SetUVWrtToScreen(EyePupil_Right.transform, cam);
            scriptToActivte.enabled = true;
        }

        else
        {
            // Only x and y follow the markers; each mesh keeps its own z.
            Eye_Left_Front.transform.position = new Vector3(Eye_Ref_Left.transform.position.x, Eye_Ref_Left.transform.position.y, Eye_Left_Front.transform.position.z);
            Eye_Right_Front.transform.position = new Vector3(Eye_Ref_Right.transform.position.x, Eye_Ref_Right.transform.position.y, Eye_Right_Front.transform.position.z);
            Lips.transform.position = new Vector3(Face_Ref.transform.position.x, Face_Ref.transform.position.y, Lips.transform.position.z);
            Nose.transform.position = new Vector3(Nose_Ref.transform.position.x, Nose_Ref.transform.position.y, Nose.transform.position.z);
        }
	}

    public void DelayCalls()
    {
        GameObject OtherFaceScaled = transform.FindChild("OtherFace").gameObject;
        // Example: at an aspect ratio of 16:9 the face becomes 17.78 by 10 units.
        Face.transform.localScale = new Vector3(10 * PRIDALIN.UI.aspectRatio , 10, 1);
        Face.transform.eulerAngles = Vector3.zero;

        // TransformPoint of the origin is the camera's world position, so the face is centred on
        // the camera.
        Vector3 pos =cam.transform.TransformPoint(Vector3.zero);
        pos.z = Face.transform.position.z;
        Face.transform.position = pos;

        gameObject.SetActive(false);
        // Makes this object's parent a root object, which DontDestroyOnLoad then keeps across the
        // scene load.
        transform.parent.parent = null;

        DontDestroyOnLoad(transform.root);

        Invoke("DiffuseOtherParts", 0.1f);
        Invoke("CheckRepeatitive", 0.1f);

        // Both Invokes above are queued before the scene load starts.
        LoadingScreen.LoadLevel("MainGameScene");
    }

    

    void DiffuseOtherParts()
    {
        Texture2D originalTexture = (Texture2D)GameObject.Find("NewFaceeeee").renderer.sharedMaterial.mainTexture;
        // Blit with no destination texture draws to the active render target. The result is not
        // stored in originalTexture.
        Graphics.Blit(originalTexture, blurMat);

        // Each renderer's .material is its own material instance. All seven instances are given
        // the same original texture.
        Nose.renderer.material.mainTexture = Eye_Left_Front.renderer.material.mainTexture = Eye_Right_Front.renderer.material.mainTexture = Lips.renderer.material.mainTexture = Face.renderer.material.mainTexture = EyePupil_Right.renderer.material.mainTexture = EyePupil_Left.renderer.material.mainTexture =  originalTexture;
        
    }


    /// <summary>
    /// Polls every 0.1 s until the new scene contains RealFacePosition.
    /// </summary>
    void CheckRepeatitive()
    {
        GameObject realExpression = GameObject.Find("RealFacePosition");
        if (realExpression == null)
            Invoke("CheckRepeatitive", 0.1f);

        else
        {
             Transform t = transform.root;
            // The surviving root sits on RealFacePosition with zero offset and unit scale.
            t.parent = realExpression.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;

            // SendMessage calls ScaleFactor on any component of t that defines it.
            t.SendMessage("ScaleFactor");

            GameObject.Find("CharacterView").SendMessage("AssignReferencesToRealFace");
            // Destroys only this object; the root and its other children stay.
            Destroy(OldFace); Destroy(gameObject);
            Destroy(GameObject.Find("NewFaceAnimation_newnewnew"));

            //stick Hair_Special to the left eye
            GameObject hairSpecial = GameObject.Find("Hair_Special");
            // Parents Hair_Special to the left eye mesh at a fixed local pose, so it follows that
            // mesh.
            hairSpecial.transform.parent = Eye_Left_Front.transform;
            hairSpecial.transform.localPosition = new Vector3(-8.834511f, 0.7272286f, 0.9442387f);
            hairSpecial.transform.localEulerAngles = new Vector3(0, 90, 90);
            hairSpecial.transform.localScale = new Vector3(4.475463f, 4.475463f, 44.75463f);
        }
    }

    /// <summary>
    /// Sets each vertex's UV to its screen position divided by the screen size, giving viewport
    /// coordinates. Example: a vertex at pixel (480, 270) on a 960×540 screen gets UV (0.5, 0.5). A
    /// mesh without UVs gets a new array sized to its vertex count.
    /// </summary>
    void SetUVWrtToScreen(Transform t,Camera c)
    {
        
        // The .mesh property returns this object's own mesh instance, so the new UVs apply only
        // here.
        Mesh m = t.GetComponent<MeshFilter>().mesh;
        Vector2[] newUVs = m.uv;
        if (newUVs.Length == 0) newUVs = new Vector2[m.vertices.Length];
        Vector3[] idealVertices = m.vertices;

        for (int i = 0; i < newUVs.Length; i++)
        {
            Vector3 vert = newUVs[i];
            Vector3 worldPos = t.TransformPoint(idealVertices[i]);
            Vector3 localPos = c.transform.InverseTransformPoint(worldPos);
            Vector3 screenPoint = c.WorldToScreenPoint(worldPos);

            // Dividing by the pixel size maps the screen to 0–1 on both axes.
            Vector2 v = new Vector2(screenPoint.x / Screen.width, screenPoint.y / Screen.height);
            vert = new Vector3(v.x, v.y, 0);
            newUVs[i] = vert;
        }

        //assign back
        m.uv = newUVs;
    }
}
