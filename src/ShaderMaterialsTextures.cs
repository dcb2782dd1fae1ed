/*
 * At start, gives each of the upper, lower and sleeve cameras its own screen-sized render texture.
 * Each texture is bound to the "_Decoration" slot of the matching cloth material, so what each
 * camera renders becomes that cloth's decoration. One sleeve texture feeds both sleeve materials.
 */
using UnityEngine;

public class ShaderMaterialsTextures : MonoBehaviour {

    public Camera Upper_Camera;
    public Material Upper_ClothMat;
   [HideInInspector]
    public RenderTexture Upper_Decorative_RT;

    public Camera Lower_Camera;
    public Material Lower_ClothMat;
   [HideInInspector]
    public RenderTexture Lower_Decorative_RT;

  
    public Camera Sleeve_Camera;
   [HideInInspector]
    public RenderTexture Sleeve_Decorative_RT;
    /// <summary>
    /// Needs at least two entries, since Load_Sleeve writes to indexes 0 and 1.
    /// </summary>
    public Material[] Sleeve_ClothMat = new Material[2];

    private void Load_Upper()
    {
        Upper_Decorative_RT = new RenderTexture(Screen.width, Screen.height, 1);
        Upper_Camera.targetTexture = Upper_Decorative_RT;
        Upper_ClothMat.SetTexture("_Decoration", Upper_Decorative_RT);
    }

    private void Load_Lower()
    {
        Lower_Decorative_RT = new RenderTexture(Screen.width, Screen.height, 1);
        Lower_Camera.targetTexture = Lower_Decorative_RT;       
        Lower_ClothMat.SetTexture("_Decoration", Lower_Decorative_RT);
    }

    private void Load_Sleeve()
    {
        Sleeve_Decorative_RT = new RenderTexture(Screen.width, Screen.height, 1);
        Sleeve_Camera.targetTexture = Sleeve_Decorative_RT;
        Sleeve_ClothMat[0].SetTexture("_Decoration", Sleeve_Decorative_RT);
        Sleeve_ClothMat[1].SetTexture("_Decoration", Sleeve_Decorative_RT);
    }

    // Use this for initialization
	void Start ()
    {
        Load_Upper();
        Load_Lower();
        Load_Sleeve();
	}
}
