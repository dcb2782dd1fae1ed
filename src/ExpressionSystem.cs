/*
 * Drives a 2D face rig of 21 transforms through a list of stored expressions, each holding a
 * target local position, rotation and scale for every part, plus a sound key, an optional lips
 * texture and optional eyelid frames. In the editor, two inspector flags are read during
 * OnDrawGizmos. One copies the rig's current pose into a list entry, and the other writes a stored
 * entry back onto the rig. At run time Update passes refCam to ProcessInput each frame, and
 * Action_Button_ChangeExpression steps through the list via callExpression, which wraps an index
 * and calls ExecuteExpression. ExecuteExpression starts 63 curve-driven tweens and swaps textures.
 * It then either re-enables the two EyeAnimation components or runs its own timed eyelid frame
 * chain built on Invoke.
 */
using UnityEngine;
using PRIDALIN;
using System.Collections.Generic;

public class ExpressionSystem : MonoBehaviour {


	/// <summary>
	/// Duration passed to every DoAnimate call in ExecuteExpression, so all 63 position, rotation
	/// and scale tweens of one expression share the same length.
	/// </summary>
	public float animationLength = 0f;
	/// <summary>
	/// Each entry is one expression: PositionX, RotationX and ScallingX values for each of the 21
	/// rig parts, a soundToPlay key, an optional LipsTexture, the isEyeAnimationRequired flag and
	/// the left and right eyelid frame arrays. callExpression, ExecuteExpression, AnimateClosedEye
	/// and both editor flags index it directly without range checks.
	/// </summary>
	public List<Animations_List> Expressions_List= new List<Animations_List>();
	/// <summary>
	/// Starts at -1 because callExpression increments before using it, so the first call plays
	/// entry 0.
	/// </summary>
	private int expressionCounter = -1; 
	/// <summary>
	/// Holds the wrapped index most recently played by callExpression.
	/// </summary>
	private int expressionIndex;

	/// <summary>
	/// Entry that SaveAnimation writes the current pose into; it must be a valid index of
	/// Expressions_List or the save throws ArgumentOutOfRangeException.
	/// </summary>
	public int AnimationIndex;	
	/// <summary>
	/// Inspector trigger: set it, and the next OnDrawGizmos pass copies the rig pose into entry
	/// AnimationIndex and then clears the flag, so the copy happens once.
	/// </summary>
	public bool SaveAnimation;
	/// <summary>
	/// Entry whose stored pose RevertAnimationToCurrentIndex writes back onto the rig; same range
	/// rule as AnimationIndex.
	/// </summary>
	public int RevertIndex;
	/// <summary>
	/// Inspector trigger, cleared by OnDrawGizmos after a single restore.
	/// </summary>
	public bool RevertAnimationToCurrentIndex;
	
	/// <summary>
	/// Position, rotation and scale tweens each use their own curve, prepared in Start and passed
	/// unchanged to every DoAnimate call of that channel.
	/// </summary>
	public PRIDALINAnimationCurve Curve_Position;
	public PRIDALINAnimationCurve Curve_Rotation;
	public PRIDALINAnimationCurve Curve_Scalling;
	
	/// <summary>
	/// Each of the 21 rig transforms below is read by the save block and written by the revert and
	/// animate blocks with no null check, so every one must be assigned. The list entries use the
	/// same member names, so adding a part means adding it to the save, revert and three animate
	/// blocks as well as to the entry type.
	/// </summary>
	public Transform FaceParent;
	public Transform Ears;
	public Transform LeftEar;
	public Transform RightEar;
	public Transform FaceMove;
	public Transform Eyes;
	public Transform Left;
	public Transform EyeBrows_L;
	public Transform EyeForeSkin_L;
	public Transform EyePupil_L;
	public Transform EyeWhite_L;
	public Transform Right;
	public Transform EyeBrows_R ;
	public Transform EyeForeSkin_R;
	public Transform EyePupil_R;
	public Transform EyeWhite_R;
	public Transform Lips;
	public Transform Nose;
	public Transform FaceShapeParent;
	public Transform FaceShape;
	public Transform Hair;


	/// <summary>
	/// Looked up in Start from the two eyelid transforms; ExecuteExpression disables them while an
	/// expression plays its own eyelid frames and re-enables them otherwise.
	/// </summary>
	EyeAnimation EyeAnimation_LeftEye;
	EyeAnimation EyeAnimation_RightEye;


	/// <summary>
	/// Camera handed to ProcessInput on every frame.
	/// </summary>
	public Camera refCam;


	void Start ()
	{		
		// The three curves are prepared once here, so expressions started after Start tween with
		// the corrected curves.
		Curve_Position.CorrectThePRIDALINCurve();
		Curve_Rotation.CorrectThePRIDALINCurve();	
		Curve_Scalling.CorrectThePRIDALINCurve();
		// GetComponent by string returns null when the eyelid object has no EyeAnimation, and the
		// as cast keeps that null. A missing component then surfaces only later, as a
		// NullReferenceException at the enabled assignments in ExecuteExpression.
		EyeAnimation_LeftEye = EyeForeSkin_L.GetComponent("EyeAnimation") as EyeAnimation;
		EyeAnimation_RightEye = EyeForeSkin_R.GetComponent("EyeAnimation") as EyeAnimation;

	}


	/// <summary>
	/// Advances to the next expression in the cycle and plays it; this is the only shown place that
	/// changes expressionCounter.
	/// </summary>
	private void callExpression()
	{
		expressionCounter++;		
		// Wraps the counter into the list: with 3 entries, successive calls give counter 0, 1, 2,
		// 3 and index 0, 1, 2, 0. An empty list makes this a modulo by zero, which throws
		// DivideByZeroException before anything plays.
		expressionIndex = expressionCounter % Expressions_List.Count;
	    ExecuteExpression(expressionIndex);

	
	}

	// Update is called once per frame
	void Update () 
	{
		// Input handling runs every frame against refCam.
		this.ProcessInput(refCam);



	}

	/// <summary>
	/// Button entry point that moves to the next expression, wrapping back to entry 0 after the
	/// last one.
	/// </summary>
	private void Action_Button_ChangeExpression()
	{
	callExpression();
		
	}


	/// <summary>
	/// Unity calls OnDrawGizmos in the editor whenever gizmos are drawn, so these two flags act as
	/// edit-time buttons without entering play mode. Save runs before revert. If both flags are set
	/// in the same pass with the same index, the revert writes back exactly the pose just captured,
	/// so nothing visibly changes.
	/// </summary>
	void OnDrawGizmos()
	{		

		if(SaveAnimation)
		{
		// Local values are stored, so each saved pose is relative to its parent in the rig
		// hierarchy and stays valid when the whole face is moved.
		Expressions_List[AnimationIndex].FaceParent.PositionX = FaceParent.localPosition;
		Expressions_List[AnimationIndex].Ears.PositionX = Ears.localPosition;
		Expressions_List[AnimationIndex].LeftEar.PositionX = LeftEar.localPosition;
		Expressions_List[AnimationIndex].RightEar.PositionX = RightEar.localPosition;
		Expressions_List[AnimationIndex].FaceMove.PositionX = FaceMove.localPosition;
		Expressions_List[AnimationIndex].Eyes.PositionX = Eyes.localPosition;
		Expressions_List[AnimationIndex].Left.PositionX = Left.localPosition;
		Expressions_List[AnimationIndex].EyeBrows_L.PositionX = EyeBrows_L.localPosition;
		Expressions_List[AnimationIndex].EyeForeSkin_L.PositionX = EyeForeSkin_L.localPosition;
		Expressions_List[AnimationIndex].EyePupil_L.PositionX = EyePupil_L.localPosition;
		Expressions_List[AnimationIndex].EyeWhite_L.PositionX = EyeWhite_L.localPosition;
		Expressions_List[AnimationIndex].Right.PositionX = Right.localPosition;
		Expressions_List[AnimationIndex].EyeBrows_R.PositionX = EyeBrows_R.localPosition;
		Expressions_List[AnimationIndex].EyeForeSkin_R.PositionX = EyeForeSkin_R.localPosition;
		Expressions_List[AnimationIndex].EyePupil_R.PositionX = EyePupil_R.localPosition;
		Expressions_List[AnimationIndex].EyeWhite_R.PositionX = EyeWhite_R.localPosition;
		Expressions_List[AnimationIndex].Lips.PositionX = Lips.localPosition;
		Expressions_List[AnimationIndex].Nose.PositionX = Nose.localPosition;
		Expressions_List[AnimationIndex].FaceShapeParent.PositionX = FaceShapeParent.localPosition;
		Expressions_List[AnimationIndex].FaceShape.PositionX = FaceShape.localPosition;
		Expressions_List[AnimationIndex].Hair.PositionX = Hair.localPosition;



		// Rotation is stored as Euler angles, which Unity reports in the 0 to 360 range, so a part
		// tilted by -10 degrees is saved as 350.
		Expressions_List[AnimationIndex].FaceParent.RotationX = FaceParent.localEulerAngles;
		Expressions_List[AnimationIndex].Ears.RotationX = Ears.localEulerAngles;
		Expressions_List[AnimationIndex].LeftEar.RotationX = LeftEar.localEulerAngles;
		Expressions_List[AnimationIndex].RightEar.RotationX = RightEar.localEulerAngles;
		Expressions_List[AnimationIndex].FaceMove.RotationX = FaceMove.localEulerAngles;
		Expressions_List[AnimationIndex].Eyes.RotationX = Eyes.localEulerAngles;
		Expressions_List[AnimationIndex].Left.RotationX = Left.localEulerAngles;
		Expressions_List[AnimationIndex].EyeBrows_L.RotationX = EyeBrows_L.localEulerAngles;
		Expressions_List[AnimationIndex].EyeForeSkin_L.RotationX = EyeForeSkin_L.localEulerAngles;
		Expressions_List[AnimationIndex].EyePupil_L.RotationX = EyePupil_L.localEulerAngles;
		Expressions_List[AnimationIndex].EyeWhite_L.RotationX = EyeWhite_L.localEulerAngles;
		Expressions_List[AnimationIndex].Right.RotationX = Right.localEulerAngles;
		Expressions_List[AnimationIndex].EyeBrows_R.RotationX = EyeBrows_R.localEulerAngles;
		Expressions_List[AnimationIndex].EyeForeSkin_R.RotationX = EyeForeSkin_R.localEulerAngles;
		Expressions_List[AnimationIndex].EyePupil_R.RotationX = EyePupil_R.localEulerAngles;
		Expressions_List[AnimationIndex].EyeWhite_R.RotationX = EyeWhite_R.localEulerAngles;
		Expressions_List[AnimationIndex].Lips.RotationX = Lips.localEulerAngles;
		Expressions_List[AnimationIndex].Nose.RotationX = Nose.localEulerAngles;
		Expressions_List[AnimationIndex].FaceShapeParent.RotationX = FaceShapeParent.localEulerAngles;
		Expressions_List[AnimationIndex].FaceShape.RotationX = FaceShape.localEulerAngles;
		Expressions_List[AnimationIndex].Hair.RotationX = Hair.localEulerAngles;
		
		
		// Scale fills the third slot of each entry, matching the Scale tweens in
		// ExecuteExpression.
		Expressions_List[AnimationIndex].FaceParent.ScallingX = FaceParent.localScale;
		Expressions_List[AnimationIndex].Ears.ScallingX = Ears.localScale;
		Expressions_List[AnimationIndex].LeftEar.ScallingX = LeftEar.localScale;
		Expressions_List[AnimationIndex].RightEar.ScallingX = RightEar.localScale;
		Expressions_List[AnimationIndex].FaceMove.ScallingX = FaceMove.localScale;
		Expressions_List[AnimationIndex].Eyes.ScallingX = Eyes.localScale;
		Expressions_List[AnimationIndex].Left.ScallingX = Left.localScale;
		Expressions_List[AnimationIndex].EyeBrows_L.ScallingX = EyeBrows_L.localScale;
		Expressions_List[AnimationIndex].EyeForeSkin_L.ScallingX = EyeForeSkin_L.localScale;
		Expressions_List[AnimationIndex].EyePupil_L.ScallingX = EyePupil_L.localScale;
		Expressions_List[AnimationIndex].EyeWhite_L.ScallingX = EyeWhite_L.localScale;
		Expressions_List[AnimationIndex].Right.ScallingX = Right.localScale;
		Expressions_List[AnimationIndex].EyeBrows_R.ScallingX = EyeBrows_R.localScale;
		Expressions_List[AnimationIndex].EyeForeSkin_R.ScallingX = EyeForeSkin_R.localScale;
		Expressions_List[AnimationIndex].EyePupil_R.ScallingX = EyePupil_R.localScale;
		Expressions_List[AnimationIndex].EyeWhite_R.ScallingX = EyeWhite_R.localScale;
		Expressions_List[AnimationIndex].Lips.ScallingX = Lips.localScale;
		Expressions_List[AnimationIndex].Nose.ScallingX = Nose.localScale;
		Expressions_List[AnimationIndex].FaceShapeParent.ScallingX = FaceShapeParent.localScale;
		Expressions_List[AnimationIndex].FaceShape.ScallingX = FaceShape.localScale;
		Expressions_List[AnimationIndex].Hair.ScallingX = Hair.localScale;

		// Clearing the flag makes the save one-shot; if it stayed set, the entry would be
		// overwritten on every gizmo redraw.
		SaveAnimation = false;
		}
		if(RevertAnimationToCurrentIndex)
		{
			// Revert snaps straight to the stored values with no tween, unlike ExecuteExpression,
			// and touches the same 21 transforms.
			FaceParent.localPosition = Expressions_List[RevertIndex].FaceParent.PositionX;
			Ears.localPosition = Expressions_List[RevertIndex].Ears.PositionX;
			LeftEar.localPosition = Expressions_List[RevertIndex].LeftEar.PositionX;
			RightEar.localPosition = Expressions_List[RevertIndex].RightEar.PositionX;
			FaceMove.localPosition = Expressions_List[RevertIndex].FaceMove.PositionX;
			Eyes.localPosition = Expressions_List[RevertIndex].Eyes.PositionX;
			Left.localPosition = Expressions_List[RevertIndex].Left.PositionX;
			EyeBrows_L.localPosition = Expressions_List[RevertIndex].EyeBrows_L.PositionX;
			EyeForeSkin_L.localPosition = Expressions_List[RevertIndex].EyeForeSkin_L.PositionX;
			EyePupil_L.localPosition = Expressions_List[RevertIndex].EyePupil_L.PositionX;
			EyeWhite_L.localPosition = Expressions_List[RevertIndex].EyeWhite_L.PositionX;
			Right.localPosition = Expressions_List[RevertIndex].Right.PositionX;
			EyeBrows_R.localPosition = Expressions_List[RevertIndex].EyeBrows_R.PositionX;
			EyeForeSkin_R.localPosition = Expressions_List[RevertIndex].EyeForeSkin_R.PositionX;
			EyePupil_R.localPosition = Expressions_List[RevertIndex].EyePupil_R.PositionX;
			EyeWhite_R.localPosition = Expressions_List[RevertIndex].EyeWhite_R.PositionX;
			Lips.localPosition = Expressions_List[RevertIndex].Lips.PositionX;
			Nose.localPosition = Expressions_List[RevertIndex].Nose.PositionX;
			FaceShapeParent.localPosition = Expressions_List[RevertIndex].FaceShapeParent.PositionX;
			FaceShape.localPosition = Expressions_List[RevertIndex].FaceShape.PositionX;
			Hair.localPosition = Expressions_List[RevertIndex].Hair.PositionX;

			

			// Writing the stored angles back through localEulerAngles reproduces the saved
			// orientation, even though a -10 degree tilt comes back as 350.
			FaceParent.localEulerAngles = Expressions_List[RevertIndex].FaceParent.RotationX;
			Ears.localEulerAngles = Expressions_List[RevertIndex].Ears.RotationX;
			LeftEar.localEulerAngles = Expressions_List[RevertIndex].LeftEar.RotationX;
			RightEar.localEulerAngles = Expressions_List[RevertIndex].RightEar.RotationX;
			FaceMove.localEulerAngles = Expressions_List[RevertIndex].FaceMove.RotationX;
			Eyes.localEulerAngles = Expressions_List[RevertIndex].Eyes.RotationX;
			Left.localEulerAngles = Expressions_List[RevertIndex].Left.RotationX;
			EyeBrows_L.localEulerAngles = Expressions_List[RevertIndex].EyeBrows_L.RotationX;
			EyeForeSkin_L.localEulerAngles = Expressions_List[RevertIndex].EyeForeSkin_L.RotationX;
			EyePupil_L.localEulerAngles = Expressions_List[RevertIndex].EyePupil_L.RotationX;
			EyeWhite_L.localEulerAngles = Expressions_List[RevertIndex].EyeWhite_L.RotationX;
			Right.localEulerAngles = Expressions_List[RevertIndex].Right.RotationX;
			EyeBrows_R.localEulerAngles = Expressions_List[RevertIndex].EyeBrows_R.RotationX;
			EyeForeSkin_R.localEulerAngles = Expressions_List[RevertIndex].EyeForeSkin_R.RotationX;
			EyePupil_R.localEulerAngles = Expressions_List[RevertIndex].EyePupil_R.RotationX;
			EyeWhite_R.localEulerAngles = Expressions_List[RevertIndex].EyeWhite_R.RotationX;
			Lips.localEulerAngles = Expressions_List[RevertIndex].Lips.RotationX;
			Nose.localEulerAngles = Expressions_List[RevertIndex].Nose.RotationX;
			FaceShapeParent.localEulerAngles = Expressions_List[RevertIndex].FaceShapeParent.RotationX;
			FaceShape.localEulerAngles = Expressions_List[RevertIndex].FaceShape.RotationX;
			Hair.localEulerAngles = Expressions_List[RevertIndex].Hair.RotationX;

			// Local position, rotation and scale are set independently, so the order of the three
			// restore blocks does not change the final pose.
			FaceParent.localScale = Expressions_List[RevertIndex].FaceParent.ScallingX;
			Ears.localScale = Expressions_List[RevertIndex].Ears.ScallingX;
			LeftEar.localScale = Expressions_List[RevertIndex].LeftEar.ScallingX;
			RightEar.localScale = Expressions_List[RevertIndex].RightEar.ScallingX;
			FaceMove.localScale = Expressions_List[RevertIndex].FaceMove.ScallingX;
			Eyes.localScale = Expressions_List[RevertIndex].Eyes.ScallingX;
			Left.localScale = Expressions_List[RevertIndex].Left.ScallingX;
			EyeBrows_L.localScale = Expressions_List[RevertIndex].EyeBrows_L.ScallingX;
			EyeForeSkin_L.localScale = Expressions_List[RevertIndex].EyeForeSkin_L.ScallingX;
			EyePupil_L.localScale = Expressions_List[RevertIndex].EyePupil_L.ScallingX;
			EyeWhite_L.localScale = Expressions_List[RevertIndex].EyeWhite_L.ScallingX;
			Right.localScale = Expressions_List[RevertIndex].Right.ScallingX;
			EyeBrows_R.localScale = Expressions_List[RevertIndex].EyeBrows_R.ScallingX;
			EyeForeSkin_R.localScale = Expressions_List[RevertIndex].EyeForeSkin_R.ScallingX;
			EyePupil_R.localScale = Expressions_List[RevertIndex].EyePupil_R.ScallingX;
			EyeWhite_R.localScale = Expressions_List[RevertIndex].EyeWhite_R.ScallingX;
			Lips.localScale = Expressions_List[RevertIndex].Lips.ScallingX;
			Nose.localScale = Expressions_List[RevertIndex].Nose.ScallingX;
			FaceShapeParent.localScale = Expressions_List[RevertIndex].FaceShapeParent.ScallingX;
			FaceShape.localScale = Expressions_List[RevertIndex].FaceShape.ScallingX;
			Hair.localScale = Expressions_List[RevertIndex].Hair.ScallingX;


			// One-shot, like SaveAnimation, so the rig is not forced back to the entry on every
			// redraw.
			RevertAnimationToCurrentIndex = false;

		}
	}

	/// <summary>
	/// Plays entry indexVal with no range check. An index outside 0 to Count-1 throws
	/// ArgumentOutOfRangeException on the first list access, before the sound plays or any tween
	/// starts.
	/// </summary>
	public void ExecuteExpression(int indexVal)
	{
		// PlayClipAtPoint plays the clip from a temporary source at world origin, so the sound is
		// not attached to the face and nothing here stops it when the next expression begins.
		AudioSource.PlayClipAtPoint(PlayAreaSoundManager.Instance.expressionSound.Get(Expressions_List[indexVal].soundToPlay), Vector3.zero);

		// Removes a pending eyelid frame step left by an earlier expression; otherwise that old
		// chain would keep swapping eyelid textures over the new expression. The method is named
		// by string here and in Invoke, so renaming AnimateClosedEye quietly breaks both.
		CancelInvoke("AnimateClosedEye");
		
	// Position block: one tween per transform toward the entry's stored local position in
	// PositionXY mode, using Curve_Position and animationLength. The remaining DoAnimate arguments
	// are identical for every call in all three blocks.
	PRIDALIN.Animation2D.DoAnimate(FaceParent,Expressions_List[indexVal].FaceParent.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Ears,Expressions_List[indexVal].Ears.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(LeftEar,Expressions_List[indexVal].LeftEar.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(RightEar,Expressions_List[indexVal].RightEar.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceMove,Expressions_List[indexVal].FaceMove.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Eyes,Expressions_List[indexVal].Eyes.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Left,Expressions_List[indexVal].Left.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeBrows_L,Expressions_List[indexVal].EyeBrows_L.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeForeSkin_L,Expressions_List[indexVal].EyeForeSkin_L.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyePupil_L,Expressions_List[indexVal].EyePupil_L.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeWhite_L,Expressions_List[indexVal].EyeWhite_L.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Right,Expressions_List[indexVal].Right.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeBrows_R,Expressions_List[indexVal].EyeBrows_R.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeForeSkin_R,Expressions_List[indexVal].EyeForeSkin_R.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyePupil_R,Expressions_List[indexVal].EyePupil_R.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeWhite_R,Expressions_List[indexVal].EyeWhite_R.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Lips,Expressions_List[indexVal].Lips.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Nose,Expressions_List[indexVal].Nose.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceShapeParent,Expressions_List[indexVal].FaceShapeParent.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceShape,Expressions_List[indexVal].FaceShape.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Hair,Expressions_List[indexVal].Hair.PositionX,PRIDALIN.Animation2D.AnimationMode.PositionXY,false,0,Curve_Position,animationLength,Vector3.one);
		
		
		// Rotation block: tweens each part toward its stored Euler angles with Curve_Rotation,
		// alongside the position tween already started on the same transform.
		PRIDALIN.Animation2D.DoAnimate(FaceParent,Expressions_List[indexVal].FaceParent.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Ears,Expressions_List[indexVal].Ears.RotationX ,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(LeftEar,Expressions_List[indexVal].LeftEar.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(RightEar,Expressions_List[indexVal].RightEar.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceMove,Expressions_List[indexVal].FaceMove.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Eyes,Expressions_List[indexVal].Eyes.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Left,Expressions_List[indexVal].Left.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeBrows_L,Expressions_List[indexVal].EyeBrows_L.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeForeSkin_L,Expressions_List[indexVal].EyeForeSkin_L.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyePupil_L,Expressions_List[indexVal].EyePupil_L.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeWhite_L,Expressions_List[indexVal].EyeWhite_L.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Right,Expressions_List[indexVal].Right.RotationX ,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeBrows_R,Expressions_List[indexVal].EyeBrows_R.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeForeSkin_R ,Expressions_List[indexVal].EyeForeSkin_R.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyePupil_R ,Expressions_List[indexVal].EyePupil_R.RotationX  ,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeWhite_R ,Expressions_List[indexVal].EyeWhite_R.RotationX ,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Lips,Expressions_List[indexVal].Lips.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Nose,Expressions_List[indexVal].Nose.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceShapeParent,Expressions_List[indexVal].FaceShapeParent.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceShape,Expressions_List[indexVal].FaceShape.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Hair,Expressions_List[indexVal].Hair.RotationX,PRIDALIN.Animation2D.AnimationMode.Rotate,false,0,Curve_Rotation,animationLength,Vector3.one);
		
		
		
		// Scale block uses Curve_Scalling; after these 63 calls every rig part has a position,
		// rotation and scale target from entry indexVal.
		PRIDALIN.Animation2D.DoAnimate(FaceParent,Expressions_List[indexVal].FaceParent.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Ears,Expressions_List[indexVal].Ears.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(LeftEar,Expressions_List[indexVal].LeftEar.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(RightEar,Expressions_List[indexVal].RightEar.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceMove,Expressions_List[indexVal].FaceMove.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Eyes,Expressions_List[indexVal].Eyes.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Left,Expressions_List[indexVal].Left.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeBrows_L,Expressions_List[indexVal].EyeBrows_L.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeForeSkin_L,Expressions_List[indexVal].EyeForeSkin_L.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyePupil_L,Expressions_List[indexVal].EyePupil_L.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeWhite_L,Expressions_List[indexVal].EyeWhite_L.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);
		PRIDALIN.Animation2D.DoAnimate(Right,Expressions_List[indexVal].Right.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeBrows_R,Expressions_List[indexVal].EyeBrows_R.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeForeSkin_R,Expressions_List[indexVal].EyeForeSkin_R.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyePupil_R,Expressions_List[indexVal].EyePupil_R.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(EyeWhite_R,Expressions_List[indexVal].EyeWhite_R.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Lips,Expressions_List[indexVal].Lips.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Nose,Expressions_List[indexVal].Nose.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceShapeParent,Expressions_List[indexVal].FaceShapeParent.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(FaceShape,Expressions_List[indexVal].FaceShape.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);		
		PRIDALIN.Animation2D.DoAnimate(Hair,Expressions_List[indexVal].Hair.ScallingX,PRIDALIN.Animation2D.AnimationMode.Scale,false,0,Curve_Scalling,animationLength,Vector3.one);


		// The lips texture changes only when the entry supplies one, so an entry without it keeps
		// whatever texture the previous expression left. Reading renderer.material gives the
		// renderer its own material instance, so other objects sharing the original material are
		// unaffected.
		if(Expressions_List[indexVal].LipsTexture!=null)
		{
			Lips.renderer.material.mainTexture = Expressions_List[indexVal].LipsTexture;
		}	
	
		// animating eye closed in expression
		if(Expressions_List[indexVal].isEyeAnimationRequired)
		{
			// The two EyeAnimation components are switched off while this expression plays its own
			// eyelid frames. CancelInvoke above ensures the chain started next is the only one
			// running.
			EyeAnimation_LeftEye.enabled = false;
			EyeAnimation_RightEye.enabled = false; 
			CallAnimateClosedEye(indexVal);
		}
		// Exactly one of the two eyelid branches runs, since both test the same flag with opposite
		// sense.
		if(!Expressions_List[indexVal].isEyeAnimationRequired)
		{
			// Re-enables both components and calls setToDefalut on each before their material is
			// restored below.
			EyeAnimation_LeftEye.enabled = true;
			EyeAnimation_RightEye.enabled = true; 

			EyeAnimation_LeftEye.setToDefalut();
			EyeAnimation_RightEye.setToDefalut();

			// Assigning MyMaterial replaces the per-renderer material whose mainTexture
			// AnimateClosedEye may have changed, so the eyelids stop showing the last closed-eye
			// frame from an earlier expression.
			EyeForeSkin_L.renderer.material = EyeAnimation_LeftEye.MyMaterial;
			EyeForeSkin_R.renderer.material = EyeAnimation_RightEye.MyMaterial;

		}
	}


	/// <summary>
	/// Starts an eyelid frame chain: it records which entry to read, rewinds i to the first frame
	/// and schedules the first step 0.05 seconds later. ExecuteExpression has already cancelled any
	/// earlier chain before calling this.
	/// </summary>
	void CallAnimateClosedEye(int Anim_Index)
	{
		currentAnimationIndex = Anim_Index;
		i = 0;
		Invoke("AnimateClosedEye",0.05f);
	}

	/// <summary>
	/// Entry whose eyelid frames the running chain reads; only CallAnimateClosedEye sets it,
	/// independent of expressionIndex.
	/// </summary>
	int currentAnimationIndex;
	/// <summary>
	/// Next frame index of the running chain, rewound to 0 when a chain starts.
	/// </summary>
	public int i;
	/// <summary>
	/// Each call shows frame i on both eyelids and schedules itself again, so frames advance every
	/// 0.05 seconds. With 4 left frames, frames 0 to 3 appear at 0.05, 0.10, 0.15 and 0.20 seconds.
	/// The call at 0.25 finds i equal to 4 and stops, leaving frame 3 on screen. An empty left
	/// array shows no frame at all.
	/// </summary>
	void AnimateClosedEye()
	{
		// Only the left array's length bounds the chain, and the right array is indexed with the
		// same i, so it must hold at least as many frames as the left one.
		if(i< Expressions_List[currentAnimationIndex].EyeAnimationTexture_L.Length)
		{
			EyeForeSkin_L.renderer.material.mainTexture = Expressions_List[currentAnimationIndex].EyeAnimationTexture_L[i];
			EyeForeSkin_R.renderer.material.mainTexture = Expressions_List[currentAnimationIndex].EyeAnimationTexture_R[i];
			i++;
			// The chain exists only as this pending Invoke, which is what CancelInvoke in
			// ExecuteExpression removes when a new expression starts.
			Invoke("AnimateClosedEye",0.05f);

		}
	}


}
