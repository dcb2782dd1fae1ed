/*
 * Runs a language picker overlay that survives scene loads and stays hidden until Show is called.
 * Start turns the layout for landscape, indexes the buttons by their language enum value and
 * appends "$" plus that value to each button name. Show takes over input for this menu's camera
 * and animates the background and content in. ProcessInput gets the tapped transform and either
 * sets the language from that name suffix or closes the menu. SetLanguage moves the highlight
 * frame onto the selected button, and CloseActual animates out, hides the menu and gives input
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIDALIN;


public class PRIDALINMultiLanguageMenu : MonoBehaviour
{
	public static PRIDALINMultiLanguageMenu Instance;

	public Transform[] LanguageBtns;

	public GameObject LandscapeClose, PortraitClose;

	Transform Content, BlackBG;
	Camera ThisCamera;

	Transform Frame;

	public PRIDALINAnimationCurve animCurve;

	/// <summary>
	/// An x of -999 marks that the resting pose has not been captured yet; ActualShow fills both
	/// values on the first show.
	/// </summary>
	Vector3 BlackBGIdealPos = new Vector3(-999, 0, 0);
	Vector3 ContentIdealScale = new Vector3(-999, 0, 0);

	Transform[] LanguageBtnsSortedByEnum;

	void Start()
	{
		DontDestroyOnLoad(gameObject);
		// The menu is moved far from other scene content, and its own camera renders it.
		transform.position = new Vector3(-232323, 345343, -24242);

		Instance = this;

		ThisCamera = transform.FindChild("MultiLanguageMenuCamera").camera;

		BlackBG = transform.FindChild("BG");
		Content = transform.FindChild("Content");

		Frame = Content.FindChild("Btns").FindChild("_Frame");

		// Slots are indexed by the integer value of the language enum, so enum values must stay
		// below 50.
		LanguageBtnsSortedByEnum = new Transform[50];

		bool isLandscape = false;
		if (Screen.width > Screen.height)
		{
			isLandscape = true;
		}

		if (isLandscape)
		{
			Content.eulerAngles = new Vector3(0, 0, -90);
			Frame.eulerAngles = Vector3.zero;
		}

		LandscapeClose.SetActive(isLandscape);
		PortraitClose.SetActive(!isLandscape);

		for (int i = 0; i < LanguageBtns.Length; i++)
		{
			if (isLandscape)
			{
				LanguageBtns[i].eulerAngles = Vector3.zero;
			}

			// A name that matches no listed language maps to slot 0 and replaces whatever button
			// is already there.
			LanguageBtnsSortedByEnum[IndexOfEnumFromName(LanguageBtns[i].name)] = LanguageBtns[i];
		}

		for (int j = 0; j < LanguageBtnsSortedByEnum.Length; j++)
		{
			if (LanguageBtnsSortedByEnum[j])
			{
				// For example, a button in slot 3 named "Language_L_X" becomes "Language_L_X$3",
				// and ProcessInput parses the number after '$'.
				LanguageBtnsSortedByEnum[j].name = LanguageBtnsSortedByEnum[j].name + "$" + j;
			}
		}

		gameObject.SetActive(false);
	}

	int IndexOfEnumFromName(string _name)
	{
		// Only the text after the prefix is left, and it is compared with the enum member's name.
		_name = _name.Replace("Language_L_", string.Empty);

		// ORDER DOESNT MATTER
		var languages = new PRIDALINLocalizationController.Language[]{
			PRIDALINLocalizationController.Language.German,
			PRIDALINLocalizationController.Language.Portuguese,
			PRIDALINLocalizationController.Language.Russian,

			PRIDALINLocalizationController.Language.English,
			PRIDALINLocalizationController.Language.Spanish,
			PRIDALINLocalizationController.Language.Indonesian,

			PRIDALINLocalizationController.Language.Turkish,
			PRIDALINLocalizationController.Language.Italian,
			PRIDALINLocalizationController.Language.Chinese,

			PRIDALINLocalizationController.Language.Dutch,
			PRIDALINLocalizationController.Language.French
		};

		for (int i = 0; i < languages.Length; i++)
		{
			if (languages[i].ToString() == _name)
			{
				int result = (int)languages[i];

				languages = null;
				System.GC.Collect();

				return result;
			}
		}

		return 0;
	}


	public void Show()
	{
		// The menu opens only when the promotion singleton reports its input disabled; otherwise
		// the call does nothing.
		if (!PRIDALINPromotionV2.Instance.IsPromotionalInputDisabled)
		{
			return;
		}
		else
		{
			PRIDALINPromotionV2.Instance.EnablePromotionalInteraction(ThisCamera);
			PRIDALIN.InputX.enabled = false;

			ActualShow();
		}
	}

	void ActualShow()
	{
		// The pose is captured before the start pose is set below, so later shows reuse the real
		// resting values.
		if (BlackBGIdealPos.x == -999)
		{
			BlackBGIdealPos = BlackBG.localPosition;
			ContentIdealScale = Content.localScale;
		}

		var bgTargetPos = BlackBGIdealPos;
		var contentTargetScale = ContentIdealScale;

		BlackBG.localPosition = bgTargetPos - Vector3.up * 20;
		Content.localScale = Vector3.zero;

		gameObject.SetActive(true);

		PRIDALIN.Animation2D.DoAnimate(BlackBG, bgTargetPos, PRIDALIN.Animation2D.AnimationMode.EaseOut, false, 0, animCurve, 0.5f);
		PRIDALIN.Animation2D.DoAnimate(Content, contentTargetScale, PRIDALIN.Animation2D.AnimationMode.DelayedScaleFromZero, false, 0.6f, animCurve, 0.5f);

		// The frame is placed after one second, when the content has been scaled in from zero,
		// since its position comes from a button's world position.
		Invoke("SetLanguage", 1);
	}

	public void ProcessInput(Transform _transform)
	{
		var buttonName = _transform.name;

		if (buttonName.Contains("Language_L_"))
		{
			var languageIndex = int.Parse(buttonName.Split('$')[1]);
			PRIDALINLocalizationController.SetSelectedLanguage((PRIDALINLocalizationController.Language)languageIndex);

			SetLanguage();
		}
		else
		{
			if (buttonName.CompareTo("Language_CloseBtn") == 0)
			{
				Close();
			}
		}
	}

	void SetLanguage()
	{
		var Selection = PRIDALINLocalizationController.GetSelectedLanguage;

		print(Selection);

		if (LanguageBtnsSortedByEnum != null && Frame)
		{
			var selectedButton = LanguageBtnsSortedByEnum[(int)Selection];

			Frame.position = selectedButton.position;
			// For example, a button scale of (1,1,1) gives the frame a scale of (1.2,1.2,1.2), so
			// it frames the button.
			Frame.localScale = selectedButton.localScale * 1.2f;
		}
	}

	void Close()
	{
		StartCoroutine(CloseActual());
	}

	IEnumerator CloseActual()
	{
		Vector3 oldPos = BlackBG.localPosition;
		Vector3 oldScale = Content.localScale;

		gameObject.SetActive(true);

		PRIDALIN.Animation2D.DoAnimate(BlackBG, oldPos - Vector3.up * 20, PRIDALIN.Animation2D.AnimationMode.EaseOut, false, 0.6f, animCurve, 0.5f);
		PRIDALIN.Animation2D.DoAnimate(Content, Vector3.zero, PRIDALIN.Animation2D.AnimationMode.DelayedScaleFromZero, false, 0.0f, animCurve, 0.5f);

		// Waiting 1.2 seconds covers the longest animation: a 0.6 second delay plus a 0.5 second
		// run.
		yield return new WaitForSeconds(1.2f);

		gameObject.SetActive(false);

		// The resting pose is restored while the menu is hidden, so the next ActualShow starts
		// from the right values.
		BlackBG.localPosition = BlackBGIdealPos;
		Content.localScale = ContentIdealScale;

		PRIDALINPromotionV2.Instance.DisablePromotionInteraction();
		PRIDALIN.InputX.enabled = true;
	}
}
