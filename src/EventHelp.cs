/*
 * Event guide panel. SetData fills a background image, a localized title, and three steps (each an
 * icon and localized text) from the chapter's event. OpenMenu and CloseMenu show and hide the
 * panel while pushing and popping one backdrop state. SetData calls AssignComponents itself, so it
 * does not depend on Awake having run first.
 */
using UnityEngine;
using TMPro;

public class EventHelp : BanditsBehaviour
{

	private tk2dSprite background;
	private TextMeshPro title;
	private tk2dSprite stepOneIcon;
	private TextMeshPro stepOneLabel;
	private tk2dSprite stepTwoIcon;
	private TextMeshPro stepTwoLabel;
	private tk2dSprite stepThreeIcon;
	private TextMeshPro stepThreeLabel;

	private void Awake()
	{
		AssignComponents();
	}

	/// <summary>
	/// Each lookup runs only while its field is null. Calling this from both Awake and SetData
	/// therefore repeats no search once a component has been found.
	/// </summary>
	private void AssignComponents()
	{
		if (background == null)
		{
			background = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "SlicedBox/Background/Content/Background");
		}

		if (title == null)
		{
			title = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "SlicedBox/Background/Content/Title/Label");
		}

		if (stepOneIcon == null)
		{
			stepOneIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "SlicedBox/Background/Content/StepOne/Background/Content/Icon");
		}

		if (stepOneLabel == null)
		{
			stepOneLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "SlicedBox/Background/Content/StepOne/Background/Content/Label");
		}

		if (stepTwoIcon == null)
		{
			stepTwoIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "SlicedBox/Background/Content/StepTwo/Background/Content/Icon");
		}

		if (stepTwoLabel == null)
		{
			stepTwoLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "SlicedBox/Background/Content/StepTwo/Background/Content/Label");
		}

		if (stepThreeIcon == null)
		{
			stepThreeIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "SlicedBox/Background/Content/StepThree/Background/Content/Icon");
		}

		if (stepThreeLabel == null)
		{
			stepThreeLabel = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "SlicedBox/Background/Content/StepThree/Background/Content/Label");
		}
	}

	public void SetData(EventDataManager.ChapterData chapterData)
	{
		AssignComponents();

		// The background comes from the shared "NewsAssets" collection, with the event name
		// appended to "newsImage". The step icons come from the event's own asset collection.
		background.SetSprite(BanditsSingleton<StaticAssetManager>.Instance.DataForName("NewsAssets"), "newsImage" + chapterData.EventData.Name);
		// The event's localized name is substituted for the "name" parameter of the guide title
		// text.
		title.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get("Town/EventGuideTitle"), "name", chapterData.EventData.LocalizedName);

		stepOneIcon.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), "iconGuide1");
		stepTwoIcon.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), "iconGuide2");
		// Step three uses the event's "portraitHero1" sprite instead of a third guide icon.
		stepThreeIcon.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), "portraitHero1");

		// Steps are requested by number starting at 1, matching the three step rows.
		stepOneLabel.text = chapterData.FindLocalizedStep(1);
		stepTwoLabel.text = chapterData.FindLocalizedStep(2);
		stepThreeLabel.text = chapterData.FindLocalizedStep(3);
	}

	/// <summary>
	/// The backdrop is pushed one unit behind the panel on z and on the panel's layer. CloseMenu
	/// pops one state, so each open must be paired with one close.
	/// </summary>
	public void OpenMenu()
	{
		gameObject.SetActive(true);
		BanditsSingleton<Backdrop>.Instance.PushState(Backdrop.StateType.Show, transform.position.z + 1, gameObject.layer, null);
	}

	public void CloseMenu()
	{
		gameObject.SetActive(false);
		BanditsSingleton<Backdrop>.Instance.PopState();
	}

	/// <summary>
	/// The done button's handler only closes the panel, which also pops the backdrop state.
	/// </summary>
	private void HandleDoneClick()
	{
		CloseMenu();
	}

}
