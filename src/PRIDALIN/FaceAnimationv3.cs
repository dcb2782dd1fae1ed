/*
 * Makes a cartoon face follow a held touch. Each LateUpdate turns the pointer's offset from the
 * nose's screen position into a direction vector. It then eases the face, pupils, face scale, ears
 * and hair toward offsets proportional to that vector, and eases them back after release.
 * SaveDefaultPositions must run first, from the context menu, so the child references and rest
 * positions exist. Start then fixes the screen centre once. Separately, AnimateTexture steps a
 * material through texture frames on a coroutine.
 */
using UnityEngine;
using System.Collections;

namespace PRIDALIN
{
	public class FaceAnimationv3 : MonoBehaviour {
		
		public Texture2D[] Tex_Array_Eyes_Left_ForeSkin;
		public Texture2D[] Tex_Array_Eyes_Right_ForeSkin;
		public Texture2D[] Tex_Array_LipsAnimation;
		
		public Transform Eyes_Left_EyeWhite;
		public Transform Eyes_Right_EyeWhite;
		public Transform Eyes_Left_Pupil;
		public Transform Eyes_Right_Pupil;
		[HideInInspector]
		public Vector3 EyePupilDefaultLocation;
		public Transform FaceMove;
		public Transform FaceShapeParent;
		public Transform HairBack;
		[HideInInspector]
		public Vector3 Default_HairBack;
		public Transform HairFront;
		[HideInInspector]
		public Vector3 Default_HairFront;
		public Transform Nose;
		/// <summary>
		/// Screen-space nose position, captured once in Start; later movement of the character or
		/// camera does not change it.
		/// </summary>
		private Vector2 characterCenter;
		public Camera cameraAssigned;
		public Transform Ear_Left;
		public Transform Ear_Right;
		[HideInInspector]
		public Vector3 Default_Ear_Left;
		[HideInInspector]
		public Vector3 Default_Ear_Right;
		
		public float EyePupilMaxDeviation = 0.2f;
		public float FaceMoveMaxDeviation = 0.1f;
		public float FaceShapeMinScale = 0.9f;
		public float FaceShapeMaxScale = 1.1f;
		/// <summary>
		/// This shift is subtracted, so the negative x makes the back hair follow the touch
		/// sideways while its y moves against it.
		/// </summary>
		public Vector2 xyHairBackShift = new Vector2(-1f,1f);
		public Vector2 xyHairFrontShift = new Vector2(0.03f,0.01f);
		/// <summary>
		/// Ear offsets are subtracted from the ear defaults, so the ears move against the touch
		/// direction.
		/// </summary>
		public float maximumEarShift = 0.1f;
		public float maximumEarShiftUp = 0.2f;
		
		private Vector3 direction = Vector3.zero;
		private float scaleFaceParent = 1f;
		
		
		/// <summary>
		/// HairBack and HairFront must already be assigned, since only their positions are read
		/// here; the other parts are found by fixed child paths, and a missing path throws a
		/// NullReferenceException.
		/// </summary>
		[ContextMenu("Assign All Defaults")]
		public void SaveDefaultPositions()
		{
			
			Default_HairBack = HairBack.localPosition;
			Default_HairFront = HairFront.localPosition;
			
			
			Eyes_Left_EyeWhite = transform.FindChild("FaceMove").FindChild("Eyes").FindChild("Left").FindChild("EyeWhite");
			Eyes_Right_EyeWhite  = transform.FindChild("FaceMove").FindChild("Eyes").FindChild("Right").FindChild("EyeWhite");
			Eyes_Left_Pupil = transform.FindChild("FaceMove").FindChild("Eyes").FindChild("Left").FindChild("EyePupil");
			Eyes_Right_Pupil = transform.FindChild("FaceMove").FindChild("Eyes").FindChild("Right").FindChild("EyePupil");
			FaceMove = transform.FindChild("FaceMove");
			FaceShapeParent = transform.FindChild("FaceShapeParent");
			Nose = transform.FindChild("FaceMove").FindChild("Nose");
			Ear_Left = transform.FindChild ("Ears").FindChild ("LeftEar");
			Ear_Right = transform.FindChild ("Ears").FindChild ("RightEar");
			if (cameraAssigned == null)
				cameraAssigned = Camera.main;
			Default_Ear_Left = Ear_Left.localPosition;
			Default_Ear_Right = Ear_Right.localPosition;
			// Both pupils later share this one rest position, which is read from the right pupil
			// only.
			EyePupilDefaultLocation = Eyes_Right_Pupil.localPosition;
		}
		
		/// <summary>
		/// Clears the looked-up references but keeps the hair transforms, camera, texture arrays
		/// and saved rest vectors.
		/// </summary>
		[ContextMenu("Null All Defaults(Execpt Textures)")]
		public void NullAllDefaults()
		{
			Eyes_Left_EyeWhite = null;
			Eyes_Right_EyeWhite  = null;
			Eyes_Left_Pupil = null;
			Eyes_Right_Pupil = null;
			FaceMove = null;
			FaceShapeParent = null;
			Nose = null;
			Ear_Left = null;
			Ear_Right = null;
		}
		
		private void Start()
		{
			// The Vector3-to-Vector2 conversion drops depth.
			characterCenter = cameraAssigned.WorldToScreenPoint(Nose.position);
		}
		
		
		
		private void LateUpdate()
		{
			if(InputX.GetMouseButtonUp(0))					// If the mouse left button is up...
			{
				direction = Vector3.zero;					// Return to the original position
			}
			else if(InputX.GetMouseButton(0))				// If the mouse left button is down...
			{
				Vector2 mousePos = InputX.mousePosition;	// Get mouse position
				// Pixel offset from the centre, multiplied by UI's inverse screen width and
				// height; with no button held, direction keeps its value, which is zero after a
				// release.
				direction = new Vector3((mousePos.x-characterCenter.x)*UI.inverseScreenWidth,(mousePos.y-characterCenter.y)*UI.inverseScreenHeight,0f);		// Calculate the direction
			}
			// Lerp by deltaTime×3 closes about 5% of the gap per frame at 60 fps, so the face
			// eases rather than snaps; the pupils use ×5 for a quicker follow.
			FaceMove.localPosition = Vector3.Lerp(FaceMove.localPosition,direction*FaceMoveMaxDeviation,Time.deltaTime*3f);
			Eyes_Left_Pupil.localPosition = Vector3.Lerp(Eyes_Left_Pupil.localPosition,EyePupilDefaultLocation+direction*EyePupilMaxDeviation,Time.deltaTime*5);
			// The right pupil copies the left so both look the same way.
			Eyes_Right_Pupil.localPosition = Eyes_Left_Pupil.localPosition;
			
			// The face stretches to the max scale when the touch is above the centre and squashes
			// below it; only an exact zero y restores 1.
			if(direction.y == 0f) scaleFaceParent = 1f;
			else 				scaleFaceParent = direction.y>0? FaceShapeMaxScale:FaceShapeMinScale;
			FaceShapeParent.localScale = Vector3.Lerp(FaceShapeParent.localScale, new Vector3(1f,scaleFaceParent,1f),Time.deltaTime*3f);
			
			Ear_Left.localPosition = Vector3.Lerp(Ear_Left.localPosition,Default_Ear_Left-Vector3.right*maximumEarShift*direction.x-Vector3.up*maximumEarShiftUp*direction.y,Time.deltaTime*5f);
			Ear_Right.localPosition = Vector3.Lerp(Ear_Right.localPosition,Default_Ear_Right-Vector3.right*maximumEarShift*direction.x-Vector3.up*maximumEarShiftUp*direction.y,Time.deltaTime*5f);
			
			// Example with direction (0.5, 0): the back hair targets +0.5 in x, the front hair
			// +0.015 and the ears −0.05.
			HairBack.localPosition = Vector3.Lerp(HairBack.localPosition,Default_HairBack-Vector3.right*xyHairBackShift.x*direction.x-Vector3.up*xyHairBackShift.y*direction.y,Time.deltaTime*5f);
			HairFront.localPosition = Vector3.Lerp(HairFront.localPosition,Default_HairFront+Vector3.right*xyHairFrontShift.x*direction.x+Vector3.up*xyHairFrontShift.y*direction.y,Time.deltaTime*5f);
			
		}
		
		/// <summary>
		/// Each call starts an independent coroutine, so several calls run at once.
		/// </summary>
		public void AnimateTexture(Material material, Texture2D[] array, int fromIndex, int ToIndex, float interval)
		{
			StartCoroutine(AnimateTextureCoroutine(material, array, fromIndex, ToIndex,  interval));
		}
		
		/// <summary>
		/// Waits one interval before each assignment, covering fromIndex through ToIndex inclusive;
		/// equal indexes take the else branch and show one frame, and indexes outside the array
		/// throw.
		/// </summary>
		private IEnumerator AnimateTextureCoroutine(Material material, Texture2D[] array, int fromIndex, int ToIndex, float interval)
		{
			if (fromIndex < ToIndex)
			{
				for (int i=fromIndex; i<=ToIndex;i++)
				{
					yield return new WaitForSeconds( interval);
					material.mainTexture = array[i];
				}
				
			}
			else
			{
				for (int i=fromIndex; i>=ToIndex;i--)
				{
					yield return new WaitForSeconds(interval);
					material.mainTexture = array[i];
				}
			}
		}
		
		/// <summary>
		/// Clamps f to the range −1 to 1.
		/// </summary>
		private float ClampToUnitRange(float f)
		{
			if(f < -1)  f = -1f;
			else if(f > 1) f = 1f;
			
			return f;
		}
	}
}
