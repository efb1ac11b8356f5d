/*
 * Shows a gacha-box offer panel for campaign chapters and hides it for PvP chapters, passing its
 * button click on to OnButtonClick listeners. Child components are looked up once in Awake by
 * path, and SetData then fills the icon and callout from the chapter passed in.
 */
using TMPro;
using UnityEngine;

public class EventGachaBoxOffer : BanditsBehaviour
{

	public delegate void EventGachaBoxOfferDelegate();

	private tk2dSprite gachaIcon;
	private TextMeshPro gachaCallout;
	private BaseButton gachaButton;

	/// <summary>
	/// Starts with an empty delegate, so invoking it with no subscribers does not throw a null
	/// reference.
	/// </summary>
	public event EventGachaBoxOfferDelegate OnButtonClick = delegate { };

	private void Awake()
	{
		AssignComponents();
	}

	private void AssignComponents()
	{
		if (gachaIcon == null)
		{
			gachaIcon = GeneralUtils.FindComponentInChild<tk2dSprite>(gameObject, "Icon");
		}

		if (gachaCallout == null)
		{
			gachaCallout = GeneralUtils.FindComponentInChild<TextMeshPro>(gameObject, "Callout/Label");
		}

		if (gachaButton == null)
		{
			gachaButton = GeneralUtils.FindComponentInChild<BaseButton>(gameObject, "Button");
		}
	}

	/// <summary>
	/// Campaign shows the panel with the event's "iconGacha" sprite and the chapter's callout text.
	/// PvP hides it. Any other chapter type leaves the active state and contents as they were.
	/// </summary>
	public void SetData(EventDataManager.ChapterData chapterData)
	{
		switch (chapterData.Type)
		{
			case EventDataManager.ChapterType.Campaign:
			{
				gameObject.SetActive(true);

				gachaIcon.SetSprite(BanditsSingleton<EventAssetManager>.Instance.DataForName(chapterData.EventData.Name), "iconGacha");
				gachaCallout.text = chapterData.LocalizedGachaCallout;

				// The button state depends on whether EventDataManager currently has a chapter,
				// not on the chapterData argument. With no current chapter, the offer shows but
				// cannot be pressed.
				EventDataManager.ChapterData currentChapter = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;
				if (currentChapter == null)
				{
					gachaButton.Enabled = false;
				}
				else
				{
					gachaButton.Enabled = true;
				}

				break;
			}
			case EventDataManager.ChapterType.PvP:
			{
				gameObject.SetActive(false);

				break;
			}
		}
	}

	private void HandleButtonClick()
	{
		OnButtonClick();
	}

}
