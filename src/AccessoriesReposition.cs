/*
 * On Start, finds the hat and goggles reference objects and a celebration burst object by name.
 * When FullWizard.Source is -1, it doubles the burst's scale, moves both references to the stored
 * world positions and sizes, then reparents them.
 */
using UnityEngine;

public class AccessoriesReposition : MonoBehaviour
{
	public WorldPositionScale HatData;
	public WorldPositionScale GogglesData;

	public Transform HatParentRef;
	public Transform GogglesRef;
    public Transform _gogglesReference;
    public Transform _hatReference;

	void Start()
	{
        _gogglesReference = GameObject.Find("_gogglesReference").transform;
        _hatReference = GameObject.Find("_hatReference").transform;
        Transform starTransform = GameObject.Find("Celebration_HatChangeBurst").transform;
        if (FullWizard.Source == -1)
        {
            starTransform.localScale = Vector3.one * 2;
        }

		if(FullWizard.Source == -1)
		{
			_hatReference.position = HatData.Position;
			_hatReference.localScale = LossyToLocalScale(_hatReference, HatData.Scale);
			
			_gogglesReference.position = GogglesData.Position;
			_gogglesReference.localScale = LossyToLocalScale(_gogglesReference, GogglesData.Scale);
		
			_hatReference.parent = HatParentRef;
			_gogglesReference.parent = GogglesRef;
		}
	}

	/// <summary>
	/// Turns a wanted world scale into a local scale using each axis's current local-to-lossy
	/// ratio. For example, local 1 and lossy 0.5 give a ratio of 2, so a wanted 3 becomes local 6.
	/// </summary>
	private Vector3 LossyToLocalScale(Transform t, Vector3 toLossy)
	{
		Vector3 lossyToLocalRatio = t.localScale;
		Vector3 lossyScale = t.lossyScale;
		lossyToLocalRatio = new Vector3(
			lossyToLocalRatio.x/lossyScale.x,
			lossyToLocalRatio.y/lossyScale.y,
			lossyToLocalRatio.z/lossyScale.z
		);

		return new Vector3(
			toLossy.x*lossyToLocalRatio.x,
			toLossy.y*lossyToLocalRatio.y,
			toLossy.z*lossyToLocalRatio.z
		);
	}
}
