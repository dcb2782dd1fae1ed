/*
 * Eases two eyeball transforms toward a target pair of positions each frame. While the primary
 * mouse button is held, the target becomes the point ten units along the pointer ray from the main
 * camera, set to the eyes' starting depth and clamped to a radius around each eye's starting
 * position. Start records those starting positions, and Update needs them.
 */
using UnityEngine;
using PRIDALIN;

/// <summary>
/// Pair of world positions, one for each eye.
/// </summary>
public struct EyesLoc
{
    public Vector3 Left, Right;
    public EyesLoc(Vector3 l, Vector3 r)
    {
        Left = l; Right = r;
    }
}

public class EyesAnimation : MonoBehaviour {

    public Transform EyesParent;
    Transform EyeBall_Left, EyeBall_Right;
    public EyesLoc IdealEyesLocation, TargetEyesLocation;
    /// <summary>
    /// LoadEyes sets radiusOfEyes to 0.5 again, replacing any value assigned before Start.
    /// </summary>
    [HideInInspector] public float ZOfEyes, radiusOfEyes = 0.5f;

    void LerpEyes(float speed)
    {
        // Moves a fixed fraction of the remaining gap each frame. At speed 10 and 60 fps that is
        // about 0.17 per frame, so the eye slows as it nears the target.
        EyeBall_Left.position = Vector3.Lerp(EyeBall_Left.position, TargetEyesLocation.Left, Time.deltaTime * speed);
        EyeBall_Right.position = Vector3.Lerp(EyeBall_Right.position, TargetEyesLocation.Right, Time.deltaTime * speed);
    }

    void LoadEyes()
    {
        radiusOfEyes = 0.5f;
        EyeBall_Left = EyesParent.FindChild("EyeBall_Left");
        EyeBall_Right = EyesParent.FindChild("EyeBall_Right");

        ZOfEyes = EyeBall_Left.position.z;
        // The starting positions stay fixed as the centre that every later target is clamped
        // around.
        IdealEyesLocation = new EyesLoc(EyeBall_Left.position , EyeBall_Right.position);
        TargetEyesLocation = IdealEyesLocation;
    }

    void SetTarget(Vector3 left, Vector3 right)
    {
        
    }
    
    // Use this for initialization
	void Start () {
        LoadEyes();
	}

	// Update is called once per frame
	void Update () 
    {
        LerpEyes(10);

        if (InputX.GetMouseButton(0))
        {
            Vector3 mouseRaw = InputX.mousePosition;
            // GetPoint(10) is the point ten world units along the ray. Its z is then replaced so
            // the target lies in the eyes' plane.
            Vector3 pos = Camera.main.ScreenPointToRay(mouseRaw).GetPoint(10);
            pos.z = ZOfEyes;

            // Example: if the pointer lies two units right of the left eye's start, the offset is
            // clamped to 0.5, and the target sits 0.5 units right of the start.
            TargetEyesLocation.Left = IdealEyesLocation.Left +  Vector3.ClampMagnitude(pos - IdealEyesLocation.Left, radiusOfEyes);
            TargetEyesLocation.Right = IdealEyesLocation.Right + Vector3.ClampMagnitude(pos - IdealEyesLocation.Right, radiusOfEyes);
        }
	}
}
