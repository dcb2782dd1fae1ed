/*
 * Stacks clothing pieces in depth for three clothing cameras, each rendering into its own
 * screen-sized render texture. AddThis picks the sleeve, upper-cloth or pant stack by camera
 * reference. EachClothesTextures then pushes earlier pieces along z and destroys the previous top
 * piece's collider, so only the newest keeps one. Each frame, a global shader offset is derived
 * from the clothes' height relative to CommonCamera.
 */
using UnityEngine;

/// <summary>
/// Two ordered stacks per clothing camera, normal pieces in list and special pieces in specialList;
/// the last entry of each is the newest.
/// </summary>
public class EachClothesTextures
{
    public System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
    public System.Collections.Generic.List<Transform> specialList = new System.Collections.Generic.List<Transform>();
    public void Add(Transform piece, bool isSpecial)
    {
        if (!isSpecial)
        {
            if (list.Count > 0)
            {
                Object.Destroy(list[list.Count - 1].collider);
            }
			
            list.Add(piece);
            Vector3 firstSpecialPosition = Vector3.zero;

            if (specialList.Count > 0)
            {
                

                // With special pieces present, the new piece sits 0.5 past the first special piece
                // in z; with three pieces, index 0 lands 0.4 and index 1 lands 0.3 beyond it.
                firstSpecialPosition = specialList[0].position;
				Vector3 newPosition = piece.position;
				newPosition.z = firstSpecialPosition.z + 0.5f;
				piece.position = newPosition;

                for (int i = 0; i < list.Count - 1; i++)
                {
					Vector3 olderPosition = list[i].position;
					olderPosition.z = newPosition.z;
					
                    list[i].position = olderPosition + Vector3.forward * 0.1f * (list.Count - i + 1);
                }

            }
            else
            {
                // Otherwise every older piece moves one unit in +z per addition, so after n
                // additions the first piece has moved n−1 units.
                for (int i = 0; i < list.Count - 1; i++)
                {
                    list[i].position = list[i].position + Vector3.forward;
                }
            }
        }
        else
        {
			
            // All existing pieces of both kinds move 0.1 in +z, while the new special piece keeps
            // its position.
            for (int i = 0; i < specialList.Count; i++)
            {
                specialList[i].position += Vector3.forward * 0.1f;
            }
			
			for (int i = 0; i < list.Count; i++)
			{
			    list[i].position += Vector3.forward * 0.1f;
			}
			
			if(specialList.Count > 0)
			{
				Object.Destroy(specialList[specialList.Count - 1].collider);
			}
			
            specialList.Add(piece);
        }
    }
}

public class AssignRenderTextures : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it is null until this component has started.
    /// </summary>
    public static AssignRenderTextures instance;

    /// <summary>
    /// Hidden in the Inspector but must be set before Start, which assigns their target textures.
    /// </summary>
    [HideInInspector]
    public Camera cam_Sleeve, cam_UpperCloth, cam_Pant;
    public RenderTexture rendTex_Sleeve, rendTex_UpperCloth, rendTex_Pant;
    public Transform CommonCamera;
    public EachClothesTextures sleeveTextures = new EachClothesTextures();
    public EachClothesTextures upperClothesTextures = new EachClothesTextures();
    public EachClothesTextures pantTextures = new EachClothesTextures();

    void Start()
    {
        instance = this;
        CreateRenderTextures();
    }

    public void CreateRenderTextures()
    {
        // A depth of 0 means no depth buffer; the sizes follow the screen at creation time only.
        rendTex_Sleeve = new RenderTexture(Screen.width, Screen.height, 0);
        rendTex_UpperCloth = new RenderTexture(Screen.width, Screen.height, 0);
        rendTex_Pant = new RenderTexture(Screen.width, Screen.height, 0);

        cam_Sleeve.targetTexture = rendTex_Sleeve;
        cam_UpperCloth.targetTexture = rendTex_UpperCloth;
        cam_Pant.targetTexture = rendTex_Pant;
    }

    void Update()
    {
        // Height of ClothesOnly in CommonCamera's local space scaled by 0.1: a local y of 2 gives
        // 0.2, which every shader receives as _UV2Offset.
        float uv2Offset = CommonCamera.InverseTransformPoint(ChangeClothesUI.instance.ClothesOnly.position).y;
        uv2Offset = (uv2Offset / 5f * 0.5f);
        Shader.SetGlobalFloat("_UV2Offset", uv2Offset);

   }


    /// <summary>
    /// Pieces are routed by camera identity; a camera other than the three is ignored.
    /// </summary>
    public void AddThis(Transform obj, Camera camref, bool isSpecial)
    {
        if (camref == cam_Sleeve)
        {
			
            sleeveTextures.Add(obj, isSpecial);
        }
        else if (camref == cam_UpperCloth)
        {
			
            upperClothesTextures.Add(obj, isSpecial);
        }
        else if (camref == cam_Pant)
        {
		
            pantTextures.Add(obj, isSpecial);
        }
    }
}
