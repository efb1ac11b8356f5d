/*
 * Scene singleton showing either the title or the credits object; Init opens the title, and
 * opening the credits also resets their scroll.
 */
using UnityEngine;

public class TitleManager : BanditsSceneSingleton<TitleManager>
{
	public UnityEngine.GameObject Title;
	public UnityEngine.GameObject Credits;

	public CreditsScroll CreditsScroll;

	protected override void Init()
	{
		base.Init();

		OpenTitle();
	}

	public void OpenTitle()
	{
		Title.SetActive(true);
		Credits.SetActive(false);
	}

	public void OpenCredits()
	{
		Title.SetActive(false);
		Credits.SetActive(true);

		CreditsScroll.ResetScroll();
	}
}
