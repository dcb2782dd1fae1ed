/*
 * Shows a two-button promotional alert for AssignedElement, either as a web view when promotional
 * input is off and the element is an HTML view, or as a TextMesh panel coloured from the element's
 * hex strings. Show enables promotional interaction with ThisCamera and slides CommonParent from y
 * = 10 to 0 over one second; Close and Action slide it back, then disable interaction and hide the
 * object. CanInteract blocks Close and Action while either slide runs. Start keeps one persistent
 * instance and hides it until Show.
 */
using UnityEngine;
using System.Collections;

public class PRIDALINStartAlert : MonoBehaviour
{
	public TextMesh Title;
	public TextMesh Message;
	public TextMesh No;
	public TextMesh Yes;
	public Renderer TitleRenderer;
	public Renderer ButtonRenderer;
	public Renderer MainBGRenderer;
	public float MaxMessageSize;
	public Transform CommonParent; //Child of this which is to be animated
	public Camera ThisCamera;
	public static PRIDALINStartAlert Instance;
	
	public PRIDALINPromotionElement AssignedElement;
	
	bool CanInteract = true;

	#region unity specific functions
	
	/// <summary>
	/// In the editor, fills missing references from fixed child paths; a null Title triggers the
	/// lookup of all text meshes and renderers.
	/// </summary>
	void OnDrawGizmos()
	{
		if(ThisCamera == null)
		{
			ThisCamera = transform.FindChild("Camera").camera;
		}
		if(CommonParent == null)
		{
			CommonParent = transform.FindChild("CommonParent");
		}
		
		if(Title == null)
		{
			Title = transform.FindChild("CommonParent/PRIDALINStartAlert_Title_Text").GetComponent<TextMesh>();
			Message = transform.FindChild("CommonParent/PRIDALINStartAlert_Message").GetComponent<TextMesh>();
			No = transform.FindChild("CommonParent/Btns/PRIDALINStartAlert_No_Btn/Label_Text").GetComponent<TextMesh>();
			Yes = transform.FindChild("CommonParent/Btns/PRIDALINStartAlert_Yes_Btn/Label_Text").GetComponent<TextMesh>();
			TitleRenderer = transform.FindChild("CommonParent/PRIDALINStartAlert_UpperPanel").renderer;
			ButtonRenderer = transform.FindChild("CommonParent/Btns/PRIDALINStartAlert_No_Btn").renderer;
			MainBGRenderer = transform.FindChild("CommonParent/PRIDALINStartAlert_BG").renderer;
		}
	}
	void Start ()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(this.gameObject);
		
		gameObject.SetActive(false);
	}
	#endregion
	
	#region 1. Handling Visual

	/// <summary>
	/// Lerps with factor deltaTime times 20 each frame for one second of game time, with
	/// CanInteract false meanwhile.
	/// </summary>
	IEnumerator AnimateToShow()
	{
		CanInteract = false;
		float TimeStarted = Time.time;
		Vector3 StartPoint = new Vector3(0,10,-1.651632f);
		
		CommonParent.localPosition = StartPoint;
		while(Time.time - TimeStarted < 1)
		{
			CommonParent.localPosition = Vector3.Lerp(CommonParent.localPosition,new Vector3(0,0,-1.651632f), Time.deltaTime * 20);
			yield return new WaitForEndOfFrame();
		}
		CanInteract = true;
	}
	
	public void Close()
	{
		if(CanInteract)
		{
			StartCoroutine("AnimateToHide");
		}
	}
	public void Action()
	{
		if(CanInteract)
		{
			PRIDALINPromotionV2.Instance.DisablePromotionInteraction();
			StartCoroutine("AnimateToHide");
			// Hiding starts before the store URL opens.
			Application.OpenURL(PRIDALINPromotionV2.Instance.ProcessLink(AssignedElement.StoreURL));
		}
	}
	
	IEnumerator AnimateToHide()
	{
		CanInteract = false;
		// Real time here, so the one-second limit does not depend on Time.timeScale.
		float TimeStarted = Time.realtimeSinceStartup;
		Vector3 StartPoint = new Vector3(0,0,-1.651632f);
		Vector3 Target = new Vector3(0,10,-1.651632f);
		
		CommonParent.localPosition = StartPoint;
		while(Time.realtimeSinceStartup - TimeStarted < 1)
		{
			CommonParent.localPosition = Vector3.Lerp(CommonParent.localPosition,Target, Time.deltaTime * 20);
			yield return new WaitForEndOfFrame();
		}
		CanInteract = true;
		// Disables interaction again after the slide, which also turns InputX back on.
		PRIDALINPromotionV2.Instance.DisablePromotionInteraction();
		this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// When promotional input is already enabled, texts and colours are still updated but the panel
	/// is not shown again.
	/// </summary>
	public void Show()
	{

		if(PRIDALINPromotionV2.Instance.IsPromotionalInputDisabled && AssignedElement.IsHTMLView)
		{
			string link = AssignedElement.Url;

			PRIDALINPromotionV2.Instance.ShowInWebView_Pub(link + PRIDALINPromotionV2.Instance.WebViewLinkAppend);
			System.GC.Collect ();
			return;
		}
		Title.text = AssignedElement.GameName;
		#region extraCode
		// ButtonText has the form "label_flag,label_flag": "No_0,Yes_1" sets the labels "No" and
		// "Yes", and a first flag other than "0" swaps the two label objects' names.
		string [] DecodedResults = AssignedElement.ButtonText.Split(new char [] {','});
		string [] FirstButton = DecodedResults[0].Split(new char [] {'_'});
		string [] SecondButton = DecodedResults[1].Split(new char [] {'_'});
		No.text = FirstButton[0];
		Yes.text = SecondButton[0];
		string noButtonName = "PRIDALINStartAlert_No_Btn";
		string yesButtonName = "PRIDALINStartAlert_Yes_Btn";
		if(FirstButton[1] == "0")
		{
			No.name = noButtonName;
			Yes.name = yesButtonName;
		}
		else
		{
			No.name = yesButtonName;
			Yes.name = noButtonName;
		}
		#endregion
		
		
		print ("AssignedElement.BackgroundMessage : " + AssignedElement.BackgroundMessage);
		// Messages shorter than 4 characters fall back to the default text.
		if(AssignedElement.BackgroundMessage == null || AssignedElement.BackgroundMessage.Length < 4)
		{
			Message.text = "FREE for Limited Time!!" + "\n" + "Download Now?";
		}
		else
		{
			try{
				Message.text = AssignedElement.BackgroundMessage;
			}catch
			{
				Message.text = "FREE for Limited Time!!" + "\n" + "Download Now?";
			}
		}
		

		// If any colour fails to parse, fixed defaults are used instead: white title and button
		// text and blue title and button panels, while Message keeps its current colour.
		try{
			Title.color = HexToColor(AssignedElement.HeaderTextColor);
			Color btnTextColor = HexToColor(AssignedElement.ButtonTextColor);
			No.color = btnTextColor;
			Yes.color = btnTextColor;
			
			TitleRenderer.sharedMaterial.color = HexToColor(AssignedElement.HeaderColor);
			ButtonRenderer.sharedMaterial.color = HexToColor(AssignedElement.ButtonColor);
			MainBGRenderer.sharedMaterial.color = HexToColor(AssignedElement.BackgroundColor);
			Message.color = HexToColor(AssignedElement.BackgroundTextColor);
		}catch(System.Exception E)
		{
			print (E.Message + "," + E.StackTrace);
			Title.color = Color.white;
			No.color = Color.white;
			Yes.color = Color.white;
			TitleRenderer.sharedMaterial.color = Color.blue;
			ButtonRenderer.sharedMaterial.color = Color.blue;
			MainBGRenderer.sharedMaterial.color = new Color(220/255.0f,1,1,1);
		}
		
		
		// Only when interaction was off is it enabled with this alert's camera and the slide-in
		// started.
		if(PRIDALINPromotionV2.Instance.IsPromotionalInputDisabled)
		{
			PRIDALINPromotionV2.Instance.EnablePromotionalInteraction(ThisCamera);
			this.gameObject.SetActive(true);
			StartCoroutine("AnimateToShow");
		}
	}
	#endregion


	#region 3. Text Not Working Commenting Off
	/// <summary>
	/// Rebuilds the text word by word, measuring the renderer's width after each word; when it
	/// exceeds TextMaxLength, that word moves onto a new line.
	/// </summary>
	public void SetText(TextMesh txtMesh, float TextMaxLength)
	{
		string Txt = txtMesh.text;
		string[] DecodedResults = Txt.Split(' ');
		string CurrentLine = string.Empty;
		for(int i=0;i<DecodedResults.Length;i++)
		{
			string CurrentItem = DecodedResults[i].Trim();
			if(i == 0)
			{
				CurrentLine = DecodedResults[0];
				Txt = CurrentLine;
				txtMesh.text = Txt;
			}
			if(i > 0)
			{
				CurrentLine = CurrentLine + " " + CurrentItem;
				Txt = CurrentLine;
				txtMesh.text = Txt;
			}
			
			
			float SizeOfLine = txtMesh.renderer.bounds.size.x;
			if(SizeOfLine > TextMaxLength)
			{
				// Removes the word just added but keeps its preceding space before the line break.
				CurrentLine = CurrentLine.Substring(0,CurrentLine.Length - CurrentItem.Length);
				CurrentLine = CurrentLine + "\n" + CurrentItem;
				Txt = CurrentLine;
				txtMesh.text = Txt;
			}
		}
	}
	#endregion
	
	#region 4. Helper Code
	/// <summary>
	/// Drops the first character, upper-cases the rest and expands 3-digit forms: "#f80" becomes
	/// "FF8800", giving r 1, g 136/255, b 0, with alpha 1 from Color.white.
	/// </summary>
	Color HexToColor(string Hex)
	{
		Hex = Hex.Substring(1);
		Hex = Hex.ToUpper();
		// "000" returns black directly.
		if(Hex == "000")
		{
			return Color.black;
		}
		if(Hex.Length == 3)
		{
			Hex = "" + Hex[0] + Hex[0] + Hex[1] + Hex[1] + Hex[2] + Hex[2];
		}
		string redHex = string.Empty;
		string greenHex = string.Empty;
		string blueHex = string.Empty;
		
		redHex = Hex.Substring(0,2);
		greenHex = Hex.Substring(2,2);
		blueHex = Hex.Substring(4,2);
		
		Color color = Color.white;
		
		color.r = HexToInt(redHex)/255f;
		color.g = HexToInt(greenHex)/255f;
		color.b = HexToInt(blueHex)/255f;
		
		return color;
	}
	
	int HexToInt(string hex)
	{
	    char chVal1 = hex[0];
	    char chVal2 = hex[1];

	    return (HexDigitToInt(chVal1) * 16) + HexDigitToInt(chVal2);
	}
	
	/// <summary>
	/// Letters count up from 'A' as 10, so 'F' is 15; HexToColor has already upper-cased the input.
	/// </summary>
	int HexDigitToInt(char hexChar)
	{
	    if(char.IsDigit(hexChar))
	        return int.Parse(hexChar.ToString());

	    return hexChar + 10 - 'A';
	} 
	
	#endregion
}
