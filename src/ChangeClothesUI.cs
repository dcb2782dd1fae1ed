//===================================
//@keywords: script
//@category: c#
//@layout: Default
//@script: ChangeClothesUI
//===================================
using UnityEngine;
#if UNITY_IPHONE
using AISIOS;
#endif
using System;
using System.Collections;
using System.Collections.Generic;
using PRIDALIN;
public class ChangeClothesUI : MonoBehaviour
{
   public LastScrolled.ClothIndex currClothIndex;
   public Transform MoveLastOne_Ref;
   Rect MoveLastOne_Rect;
   public Camera AssignedCamera;
   public GameObject MainCharacterUI;
   
   
   [HideInInspector]public Transform UpperCloth, RightSleeve, LeftSleeve, Pant,ClothesOnly,_gogglesReference,_hatReference;
   public Transform[] Characters;
   Vector3[] IdealPositions, IdealLocalScale;
   Vector3 IdealPosOfClothesOnly;
   public Camera CharacterViewCamera;

   public static ChangeClothesUI instance;
   
   bool hasChangedSomething = false;
   bool isCameraGallery = false;
   public enum CurrentClothTypeEdit
   { 
     None = 0,
     Sleeve = 1,
     Upper = 2,
     Pant = 3
   }
   public CurrentClothTypeEdit currentClothEditType;

   public LastScrolled[] lastScrolledItems = new LastScrolled[3];

   public static int indexOfCharacter = 0;
   List<GameObject> listOfPhotosGameOb = new List<GameObject>();
   void AddIOSMemoryManagementEvent ()
   {
      MemoryController.EventReceivedMemoryWarning += EventReceivedMemoryWarning;
   }

   void EventReceivedMemoryWarning ()
   {
      if (listOfPhotosGameOb.Count>0) {
         int max = 3;
         int numOfObjectsToDemote = listOfPhotosGameOb.Count - max;
         if (numOfObjectsToDemote>0) {
            for (int i = 0; i < numOfObjectsToDemote; i++) {
               DemoteGameObject(  listOfPhotosGameOb[i] );
            }
            listOfPhotosGameOb.RemoveRange(0, numOfObjectsToDemote);
         }
      }
   }
   

   void DemoteGameObject (GameObject o)
   { 
      if (o.collider) {
         Destroy(o.collider);
      }

      Texture2D t = (Texture2D) o.renderer.sharedMaterial.mainTexture; 
      Destroy(o.renderer);
      Destroy(t);
      Destroy(o.GetComponent<MeshFilter>());
      Resources.UnloadUnusedAssets();
   }
   bool playSoundDelay = false;
   
   void PlayInOneAudioChannel (AudioClip _clip, float volume)
   {
      audio.Stop();
      audio.clip = _clip;
      audio.volume = volume;
      audio.Play(24100);
   }
   void AssignTextures()
   {
      RightSleeve.renderer.sharedMaterial.SetTexture ("_PatternTex", AssignRenderTextures.instance.rendTex_Sleeve);
      LeftSleeve.renderer.sharedMaterial.SetTexture ("_PatternTex", AssignRenderTextures.instance.rendTex_Sleeve);
      UpperCloth.renderer.sharedMaterial.SetTexture ("_PatternTex", AssignRenderTextures.instance.rendTex_UpperCloth);
      Pant.renderer.sharedMaterial.SetTexture ("_PatternTex", AssignRenderTextures.instance.rendTex_Pant);
   }
   public Transform _LowerBtnCenter, _LowerBtnLeft, _LowerScrollCenter,PatternScrollView;
   public PRIDALINScrollView _patternScrollView;

   public Transform LowerGroup;
   public Shader Unlit_Alpha,Unlit_Transparent;
    
   [HideInInspector] public Transform lastObject;
   [HideInInspector] public Camera lastCamera;
   public Camera[] rendTexCameras;

   void OnDestroy()
   {
      PRIDALINAndroidNativeBridge.Instance.didImageReceivedFromPicker -= didImageReceivedFromPicker;
      MemoryController.EventReceivedMemoryWarning -= EventReceivedMemoryWarning;
   }

   public PRIDALINScrollView _colorScrollView;
   void didImageReceivedFromPicker (string path)
   {
      WWW w = new WWW("file://"+path);
      // Wait until asset is loaded
      while(!w.isDone){}

      isBtn =false;
      isClipArt = false;
      isCameraGallery = true;

      byte[] pngData = w.texture.EncodeToPNG();
      Texture2D t = new Texture2D(1,1,TextureFormat.RGBA32,false);
      t.LoadImage(pngData);
      t.Apply();

      Texture2D t_small = FullWizard.ResizeTexture(t, (int) (Screen.height * 0.25f));
      Destroy(t);
      GameObject newObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
      newObject.transform.position = new Vector3(0,1,0);
      newObject.transform.localScale = Vector3.one;
      listOfPhotosGameOb.Add(newObject);
      newObject.renderer.sharedMaterial.shader = Unlit_Alpha;
      newObject.renderer.sharedMaterial.SetFloat("_Alpha",0.5f);
      newObject.renderer.material.mainTexture = t_small;
      Vector3 pos = newObject.transform.position;

      pos.z = -81.1f;
      TouchDragManager.Instance.TargetOfObjectIfAlwaysDrag = pos;

      newObject.transform.position = pos;
      newObject.transform.AddListenerWithIsDraggingByDefault();

      float scale = 4;
      Vector3 target = newObject.transform.localScale ;
      target.x = target.y * t.width / t.height;
      newObject.transform.localScale = target;
      Animation2D.DoAnimate (newObject.transform, newObject.transform.localScale * scale, Animation2D.AnimationMode.PopOut, false, 0.4f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

      lastObject = newObject.transform;
      UIControls.InRect = new Rect(0,0,1,1);
      lastObject.AddScaleAndRotateListener();
      Destroy(lastObject.collider);
      lastObject.gameObject.AddComponent<BoxCollider>();

      w.Dispose();
      Resources.UnloadUnusedAssets();
   }
   
   void OnMediaCancelled(object sender, EventArgs e)
   {
      print("Image pick cancelled.");
   }
   bool first =true;

   // Use this for initialization
   void Start ()
   {
      PRIDALINAndroidNativeBridge.Instance.didImageReceivedFromPicker += didImageReceivedFromPicker;
      AddIOSMemoryManagementEvent ();
      TouchDragManager.Instance.SetCamera( AssignedCamera );
      UIControls.ScaleFactor = 5;
      
      FindBtnScrollRect();
      targetLocal .z = 34.6328f;

      Invoke("SettingsChildsAnimations",4);
      
   }

   void OnDisable()
   {
      if (hasChangedSomething) {
         AudioClip[] praises = PlayAreaSoundManager.Instance.PraisingVocalsList;
         SoundPlayer.Play2DSound(praises[UnityEngine.Random.Range(0, praises.Length)], 1f);
      }
   }

   bool isScrollActive = false;

   void OnEnable()
   {

      if (instance == null) {
         MoveLastOne_Rect = UI.FindRectFromQuad(  MoveLastOne_Ref.transform, Camera.main );
         instance = this;
      }

      UIControls.InRect = new Rect(0,0,1,1);
      currentClothEditType = CurrentClothTypeEdit.Sleeve;
      ClothesOnly =  Characters[indexOfCharacter].FindChild ("ClothesOnly");

      UpperCloth = ClothesOnly.FindChild ("UpperCloth");
      RightSleeve = ClothesOnly.FindChild ("RightSleeve");
      LeftSleeve = ClothesOnly.FindChild ("LeftSleeve");
      Pant = ClothesOnly.FindChild ("Pant");

      if (PlayAreaSoundManager.Instance) {
         PlayAreaSoundManager.Instance.PlayDesignClothInstruction();
         SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.DressMenuFX,0.5f);
      }
      if (!_gogglesReference) {
         _gogglesReference = Characters[indexOfCharacter].FindChild ("_gogglesReference");
         _hatReference = Characters[indexOfCharacter].FindChild ("_hatReference");
      } 
      if (first) {
         first = false;
         return;
      }

      IdealPositions = new Vector3[3];
      
      IdealPosOfClothesOnly =  CharacterViewCamera.transform.InverseTransformPoint( ClothesOnly.transform.position );
      
      IdealPositions [0] =  CharacterViewCamera.transform.InverseTransformPoint( UpperCloth.transform.position );
      IdealPositions [1] =  CharacterViewCamera.transform.InverseTransformPoint( RightSleeve.transform.position );
      IdealPositions [2] =  CharacterViewCamera.transform.InverseTransformPoint( Pant.transform.position );



      IdealLocalScale = new Vector3[4];
      IdealLocalScale[0] = RightSleeve.transform.localScale;
      IdealLocalScale[1] = LeftSleeve.transform.localScale;
      IdealLocalScale[2] = UpperCloth.transform.localScale;
      IdealLocalScale[3] = Pant.transform.localScale;

      ClothesOnly.transform.parent = CharacterViewCamera.transform; 

      Animation2D.DoAnimate (ClothesOnly, new Vector3(0,0,2), Animation2D.AnimationMode.OnePartMove, false,1.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

      Invoke("SetSleeve",2);

      lastCamera = rendTexCameras[0];
      hasChangedSomething = false;
   } 

   void RevertToCharacterView()
   {
      ClothesOnly.transform.parent = Characters[indexOfCharacter];
   }

    void Update()
    {
      ButtonXExtension.ProcessInput(this , AssignedCamera);
      if(lastObject)
      {
        if (InputX.GetMouseButtonUp(0)) {

           lastObject.renderer.sharedMaterial.SetFloat("_Alpha",1);
           lastObject.transform.position = lastCamera.transform.TransformPoint ( AssignedCamera.transform.InverseTransformPoint( lastObject.position));

           AssignRenderTextures.instance.AddThis ( lastObject , lastCamera , isBtn || isClipArt);
           lastObject.RemoveCurrentListner();
            lastScrolledItems[(int)currClothIndex].LastItem = lastObject;
            lastObject.RemoveDragListener();



           lastObject = null;
           PlayInOneAudioChannel(PlayAreaSoundManager.Instance.RandomAppretiationSound,1);

        }
      } else 
      {
          if ( InputX.GetMouseButtonDown(0) ) {


            Vector2 mouse = InputX.mousePosition;
   
            if ( MoveLastOne_Rect.Contains(mouse)  )
             {
              if (isScrollActive || isCameraGallery) {
                lastObject = lastScrolledItems[(int)currClothIndex].LastItem;
                
             
                if (lastObject) {
                   lastObject.position = new Vector3(-0.02147779f, 1.258511f, -81.1076f);
                   lastObject.renderer.sharedMaterial.SetFloat("_Alpha",0.5f);
                   lastObject.transform.AddListenerWithIsDraggingByDefault();
                   lastObject.AddScaleAndRotateListener();
                }
                

              } 
             
             }
          }
      }
      Scroll_BtnScroll();
      btnScrollTransform.localPosition = Vector3.Lerp(  btnScrollTransform.localPosition ,  targetLocal , Time.deltaTime * 10);
    }
     
    // UI below
    void Action_Btn_Back()
    {
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
     targetLocal.x = maxX;
     InputX.enabled = false;
     if (isScrollActive) {
        isScrollActive = false;
         Animation2D.DoAnimate (LowerGroup, _LowerBtnCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.0f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
         Animation2D.DoAnimate (PatternScrollView, _LowerScrollCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
         
         Invoke("ShowMainView",1);
     } else {
        ShowMainView();
     }
    }

   void PlaySleeveSound()
   {
     PlayInOneAudioChannel(PlayAreaSoundManager.Instance.Sleeve,1);

   }
   
   void Action_Btn_Sleeves()
   {
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      currClothIndex = LastScrolled.ClothIndex.Sleeve;
      
      if(playSoundDelay)
      {
        playSoundDelay = false;
        Invoke("PlaySleeveSound",2);
      } else
      {
        PlaySleeveSound();
      }
      

      lastCamera = rendTexCameras[0];



      Animation2D.DoAnimate (RightSleeve, IdealLocalScale[0], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (LeftSleeve, IdealLocalScale[1], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (Pant, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (UpperCloth, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
   }
   void Action_Btn_UpperCloth()
   {
 
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      currClothIndex = LastScrolled.ClothIndex.Shirt;
      PlayInOneAudioChannel(PlayAreaSoundManager.Instance.Shirts,1);
      lastCamera = rendTexCameras[1];

      Animation2D.DoAnimate (RightSleeve, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (LeftSleeve, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (Pant, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (UpperCloth, IdealLocalScale[2], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
   }
    void Action_Btn_Pants()
    {
       
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      currClothIndex = LastScrolled.ClothIndex.Pants;
      PlayInOneAudioChannel(PlayAreaSoundManager.Instance.Pants,1);
      lastCamera = rendTexCameras[2];
      


      Animation2D.DoAnimate (RightSleeve, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (LeftSleeve, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      Animation2D.DoAnimate (Pant, IdealLocalScale[3], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (UpperCloth, Vector3.zero , Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

    }
     

    void SetSleeve()
    {
       playSoundDelay = true;
      Action_Btn_Sleeves();
    }

    void ShowMainView()
    {
       PlayInOneAudioChannel(PlayAreaSoundManager.Instance.DressMenuFX,0.5f);
       Animation2D.DoAnimate (RightSleeve, IdealLocalScale[0], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (LeftSleeve, IdealLocalScale[1], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (Pant, IdealLocalScale[3], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (UpperCloth, IdealLocalScale[2], Animation2D.AnimationMode.PopOut, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

       Animation2D.DoAnimate (ClothesOnly, IdealPosOfClothesOnly, Animation2D.AnimationMode.OnePartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
      
       ScreenAnimator.instance.InitAnimation_ChangeClothScreen_Hide();
       Invoke("RevertToCharacterView",2);
       currentClothEditType = CurrentClothTypeEdit.None;

    }
    
     void Action_Btn_Pattern_L()
    {
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      PlayInOneAudioChannel(PlayAreaSoundManager.Instance.Patterns,1);
       isScrollActive = true;
       _patternScrollView.gameObject.SetActive (true);
       _colorScrollView.gameObject.SetActive (false);
       _btnsScrollView.gameObject.SetActive (false);
       _clipartsScrollView.gameObject.SetActive (false);
       Animation2D.DoAnimate (LowerGroup, _LowerBtnLeft.position, Animation2D.AnimationMode.NoPartMove, false, 0.0f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (PatternScrollView, _LowerBtnCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

       Invoke("RecalBounds",0.7f);
       if (showPatternHelp) {
       
          StartCoroutine(ShowDragPatternHelp());
       }
    }
    
    void RecalBounds()
    {
       _patternScrollView.RecalulateBounds();

       _colorScrollView.RecalulateBounds();
       _btnsScrollView.RecalulateBounds();
       _clipartsScrollView.RecalulateBounds();
    }
    // UI ABove

     // UI functions
    void Action_Patterns_TouchDown(int index)
    { 
      hasChangedSomething = true;
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.PatternChangeFx,1f);
      isBtn = false;
      isClipArt = false;
      isCameraGallery = false;
      GameObject objHitted = _patternScrollView.LastHittedScrollElement;

      TouchDragManager.Instance.Offset = Vector3.zero;
      SetTextureObject(objHitted , _patternScrollView);
    }
    void SetTextureObject(GameObject objHitted , PRIDALINScrollView pridalinScrollView)
    {
      GameObject newObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
        newObject.transform.position = objHitted.transform.position;
        newObject.transform.localScale = objHitted.transform.lossyScale;
         if (isBtn || isClipArt) {
          newObject.renderer.sharedMaterial.shader = Unlit_Transparent; 
        } else {
          newObject.renderer.sharedMaterial.shader = Unlit_Alpha;
          newObject.renderer.sharedMaterial.SetFloat("_Alpha",0.5f);
        }
        newObject.renderer.material.mainTexture = pridalinScrollView.LastHittedRenderer.sharedMaterial.mainTexture;
        Vector3 target = newObject.transform.position + pridalinScrollView.LastHittedScrollElement.transform.localScale.x * 0.5f *  Vector3.right;
        target.z = -81.1076f;
         newObject.transform.position = target;

        newObject.transform.AddListenerWithIsDraggingByDefault();
        float scale = 4;
        if (isBtn) {
          scale = 0.2f;

        } else if( isClipArt) {
          scale = 0.5f;
        }
        Animation2D.DoAnimate (newObject.transform, newObject.transform.localScale * scale, Animation2D.AnimationMode.PopOut, false, 0.4f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

        lastObject = newObject.transform;
        if (!isBtn)
        lastObject.AddScaleAndRotateListener();
        
        Destroy(lastObject.collider);
        lastObject.gameObject.AddComponent<BoxCollider>();
    }
    
    // UI functions
    // UI below
    void Action_Btn_Color_C()
    {
       
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      PlayInOneAudioChannel(PlayAreaSoundManager.Instance.Colors,1);
       isScrollActive = true;
       _colorScrollView.gameObject.SetActive (true);
       _patternScrollView.gameObject.SetActive (false);
       _btnsScrollView.gameObject.SetActive (false);
       _clipartsScrollView.gameObject.SetActive (false);
       Animation2D.DoAnimate (LowerGroup, _LowerBtnLeft.position, Animation2D.AnimationMode.NoPartMove, false, 0, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (PatternScrollView, _LowerBtnCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

       Invoke("RecalBounds",0.7f);
    }
    void Action_Color_TouchDown(int index)
    {

      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.PatternChangeFx,1f);
       hasChangedSomething = true;
      isBtn = false;
      isClipArt = false;
      isCameraGallery = false;
      GameObject objHitted = _colorScrollView.LastHittedScrollElement;

      TouchDragManager.Instance.Offset = Vector3.zero;
      SetTextureObject(objHitted , _colorScrollView);
    }
    // UI above


    // drag scroll mechanism
    // drag scroll mechanism
    // drag scroll mechanism

    public PRIDALINScrollView _btnsScrollView;
    public Transform btnScrollRect_Ref,btnScrollTransform;

    Rect btnScroll_Rect;

    public float maxX;
    Vector3 targetLocal = new Vector3(); 

    void FindBtnScrollRect()
    {
        btnScroll_Rect =  UI.FindRectFromQuad(  btnScrollRect_Ref, AssignedCamera );
    }
    Vector2 lastTouchPos;
    void Scroll_BtnScroll()
    {
       if (isScrollActive) {
        return;
       }
        Vector2 mouse = Vector2.zero;
         if ( InputX.GetMouseButtonDown(0) ) {

            mouse = InputX.mousePosition;
            lastTouchPos = mouse;
         } else if(  InputX.GetMouseButton(0) ) {
            mouse = InputX.mousePosition;
            if ( btnScroll_Rect.Contains(mouse)  )
             {
                Vector2 diff = (mouse - lastTouchPos );

                float value_diff = diff.x * UI.inverseScreenWidth;
                    targetLocal.x += value_diff * 10;
                    targetLocal.x = Mathf.Max ( minX, Mathf.Min ( maxX, targetLocal.x ) );
             }
               lastTouchPos = mouse;
         }
    }
    public float minX = -4;
    // drag scroll mechanism end
    // UI

    void Action_Btn_Buttons_R()
    {

      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      PlayInOneAudioChannel(PlayAreaSoundManager.Instance.Buttons,1);
       isScrollActive = true;
       _btnsScrollView.gameObject.SetActive (true);
       _colorScrollView.gameObject.SetActive (false);
       _patternScrollView.gameObject.SetActive (false);
       _clipartsScrollView.gameObject.SetActive (false);
       Animation2D.DoAnimate (LowerGroup, _LowerBtnLeft.position, Animation2D.AnimationMode.NoPartMove, false, 0.0f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (PatternScrollView, _LowerBtnCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Invoke("RecalBounds",0.7f);
    }
    bool isBtn = false;
    void Action_Buttons_TouchDown(int index)
    { 
    SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ButtonTouchSound,1f); 
      hasChangedSomething = true;
      GameObject objHitted = _btnsScrollView.LastHittedScrollElement;
      isBtn = true;
      isClipArt= false;
      isCameraGallery = false;
      TouchDragManager.Instance.Offset = new Vector3(-1,1,0) * 0.25f;
      SetTextureObject(objHitted , _btnsScrollView);
    }
  
     public PRIDALINScrollView _clipartsScrollView;
     
    void Action_Btn_ClipArts_R()
    {
       
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
      PlayInOneAudioChannel(PlayAreaSoundManager.Instance.ClipArt,1);
       isScrollActive = true;
       _clipartsScrollView.gameObject.SetActive (true);
       _btnsScrollView.gameObject.SetActive (false);
       _colorScrollView.gameObject.SetActive (false);
       _patternScrollView.gameObject.SetActive (false);
       Animation2D.DoAnimate (LowerGroup, _LowerBtnLeft.position, Animation2D.AnimationMode.NoPartMove, false, 0.0f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (PatternScrollView, _LowerBtnCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Invoke("RecalBounds",0.7f);

      if (showClipArtHelp) {
       
          StartCoroutine(ShowDragPatternHelp());
       }
    
    }
    bool isClipArt = false;
    void Action_ClipArts_TouchDown(int index)
    { 

      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ButtonTouchSound,1f); 
      hasChangedSomething = true;
      isBtn =false;
      isClipArt = true;
      isCameraGallery = false;
      GameObject objHitted = _clipartsScrollView.LastHittedScrollElement;
     
      TouchDragManager.Instance.Offset = Vector3.zero;
      SetTextureObject(objHitted , _clipartsScrollView);
    }
    void Action_ScrollClose()
    {
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
       isScrollActive = false;
       Animation2D.DoAnimate (LowerGroup, _LowerBtnCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.0f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
       Animation2D.DoAnimate (PatternScrollView, _LowerScrollCenter.position, Animation2D.AnimationMode.NoPartMove, false, 0.1f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);
    }

    void Action_Btn_Camera_R()
    { 
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);

       PRIDALINAndroidNativeBridge.Instance.ShowCameraPicker();
    }

    void Action_Btn_Gallery_R()
    {
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
       PRIDALINAndroidNativeBridge.Instance.ShowGalleryPicker();
    }
    
    public void GotImage()
    {
       string _file = "file://" + Application.persistentDataPath + "/image.png";
      StartCoroutine(LoadImage(_file)); 
    }
    
    
    private IEnumerator LoadImage(string path)
    {
      yield return new WaitForSeconds(0.1f);
        
      WWW www = new WWW(path);
      yield return www;
      print("Image Loaded");
      Texture2D tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
      www.LoadImageIntoTexture(tex);
      www.Dispose();
       tex.Apply(false,true);
      

      GameObject newObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
      newObject.transform.position = new Vector3(0,1,0);
      newObject.transform.localScale = Vector3.one;
  
      newObject.renderer.sharedMaterial.shader = Unlit_Alpha;
      newObject.renderer.sharedMaterial.SetFloat("_Alpha",0.5f);
      newObject.renderer.material.mainTexture = tex;
      Vector3 pos = newObject.transform.position;

      pos.z = -81.1f;
      TouchDragManager.Instance.TargetOfObjectIfAlwaysDrag = pos;

      newObject.transform.position = pos;
      newObject.transform.AddListenerWithIsDraggingByDefault();

      float scale = 4;
      Animation2D.DoAnimate (newObject.transform, newObject.transform.localScale * scale, Animation2D.AnimationMode.PopOut, false, 0.4f, ScreenAnimator.instance.curve, 0.5f, Vector3.one);

      lastObject = newObject.transform;
      lastObject.AddScaleAndRotateListener();
      Destroy(lastObject.collider);
      lastObject.gameObject.AddComponent<BoxCollider>();

      PRIDALINHud.Instance.HideProcessingWithSuccess("Done");
    }

    
    public AnimationCurve dragPathCurve,dragPathCurveY;
    bool isSettingsBtnCollapsed;
     
    public Transform[] settingsBtnChilds;
    // settings
    public Transform collapsedTarget ;
    public Transform[] settingsBtnChildsTarget;
    public PRIDALINAnimationCurve settingsCollapsedCurve;
    void Action_Btn_Settings()
    {
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
       isSettingsBtnCollapsed = !isSettingsBtnCollapsed;
    SettingsChildsAnimations();
    }

    void SettingsChildsAnimations()
    { 
         for (int i = 0; i < settingsBtnChilds.Length; i++) {
            if (isSettingsBtnCollapsed ) {
               Animation2D.StopAndRemoveAllAnimations(settingsBtnChilds[i]);
               Animation2D.DoAnimate (settingsBtnChilds[i], settingsBtnChildsTarget[i].localPosition , Animation2D.AnimationMode.OnePartMove, false, i * 0.1f,settingsCollapsedCurve, 0.3f, Vector3.one);

            } else {
               Animation2D.StopAndRemoveAllAnimations(settingsBtnChilds[i]);
               Animation2D.DoAnimate (settingsBtnChilds[i], collapsedTarget.localPosition, Animation2D.AnimationMode.OnePartMove, false, i * 0.1f, settingsCollapsedCurve, 0.3f, Vector3.one);
            }
         } 
    }
   
    void Action_Btn_3_LevelScreen()
    { 
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);

       MainScreenUI.toLoadLevelScreen = true;
       LoadingScreen.LoadLevel("MenuScreen");
    }

    void Action_Btn_4_Home()
    {
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);

		  LoadingScreen.LoadLevel("MenuScreen");
    }
   
   void Action_Btn_2_Sound()
    { 
        
       SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);

 
       StartCoroutine(  SoundSetProcess());
    }

    IEnumerator SoundSetProcess()
    {
        
       if (MainScreenUI.isSoundOn) {
          SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
       yield return new WaitForSeconds(PlayAreaSoundManager.Instance.ScissorCutFx.length);
       }
       MainScreenUI.isSoundOn = !MainScreenUI.isSoundOn;
       SetSound();
       if (MainScreenUI.isSoundOn) {
       yield return new WaitForSeconds(0);
      SoundPlayer.Play2DSound(PlayAreaSoundManager.Instance.ScissorCutFx,1f);
       } 
      
    }

    void SetSound()
    {
        
         
      Texture2D soundTex = MainScreenUI.isSoundOn ? soundOnTex : soundOffTex;
      AudioListener.volume = MainScreenUI.isSoundOn ? 1 : 0;
      btnMaterial.mainTexture = soundTex;
    }

   public Texture2D soundOnTex, soundOffTex;

   public Material btnMaterial;

   bool showPatternHelp
   {
      get{
         if (PlayerPrefs.GetInt("showPatternHelp")==0) {
            PlayerPrefs.SetInt("showPatternHelp", 999);
            PlayerPrefs.Save();
            return true;
         }
         return false;
      }
   }

   bool showClipArtHelp
   {
      get{
         if (PlayerPrefs.GetInt("showClipArtHelp")==0) {
            PlayerPrefs.SetInt("showClipArtHelp", 999);
            PlayerPrefs.Save();
            return true;
         }
         return false;
      }
   }

   IEnumerator ShowDragPatternHelp()
  { 
    InputX.simulationEnabled = true;
    yield return new WaitForSeconds(3);
    Vector2 startDrag = new Vector2 ( 0.4633829f  , 0.07063405f);
     InputX.SimulateGetMouseButtonDown(0, InputXExtended.FromScreenNormalized( startDrag ));
     yield return new WaitForSeconds(0.7f);
     Vector2 TargetDrag = new Vector2 ( 0.5096782f  , 0.5283084f);

     Vector2 currentDrag = startDrag;
     float timeStarted = Time.time;
     do
      { 
         currentDrag = Vector2.MoveTowards(currentDrag , TargetDrag , Time.deltaTime * 0.5f);
         InputX.SimulateGetMouseButton (0, InputXExtended.FromScreenNormalized(currentDrag)); 
         yield return new WaitForEndOfFrame();
      } while (Time.time - timeStarted < 2);
     yield return new WaitForSeconds(1);

      InputX.SimulateGetMouseButtonUp (0, InputXExtended.FromScreenNormalized(TargetDrag)); 
      yield return new WaitForSeconds(2);
   
     currentDrag = TargetDrag;
     
      InputX.SimulateGetMouseButtonDown(0, InputXExtended.FromScreenNormalized( TargetDrag ));
     yield return new WaitForSeconds(1);
     
     timeStarted = Time.time;
     float elapsed = 0;
     
      do
      { 
         currentDrag = Vector2.MoveTowards(currentDrag , TargetDrag , Time.deltaTime * 0.3f);
         elapsed = Time.time - timeStarted;
         currentDrag.x = TargetDrag.x + dragPathCurve.Evaluate( elapsed * 0.25f);
         currentDrag.y = TargetDrag.y + dragPathCurveY.Evaluate( elapsed * 0.25f);
         InputX.SimulateGetMouseButton (0, InputXExtended.FromScreenNormalized(currentDrag)); 
         yield return new WaitForEndOfFrame();
      } while (elapsed < 4);
      
      yield return new WaitForSeconds(1);

      InputX.SimulateGetMouseButtonUp (0, InputXExtended.FromScreenNormalized(TargetDrag)); 
      yield return new WaitForSeconds(0.2f);

      InputX.simulationEnabled = false;
    
  }

 void OnDrawGizmos()
 {
    if(UnityEngine.Random.Range(0,100) == 0)
      {
         AudioSource[] audioSources = FindObjectsOfType<AudioSource>() ;
         for (int i = 0; i < audioSources.Length; i++) {
            GameObject go = audioSources[i].gameObject;
            if (go.name == "One shot audio") {
               DestroyImmediate(go);
            }
         }
      }
 }
}
