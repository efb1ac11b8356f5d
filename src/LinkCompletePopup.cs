/*
 * Final step of account linking, where SetData decides what Done does after the popup closes:
 * either log out, or set the account-link flag and save player data.
 */
using UnityEngine;

public class LinkCompletePopup : PopupSingleton<LinkCompletePopup>
{
	#region Fields

	bool reloadOnClose;

	#endregion

	#region UI Messages

	public void SetData( bool reloadOnClose )
	{
		this.reloadOnClose = reloadOnClose;
	}

	private void HandleDoneClick()
	{
		ClosePopup();

		if( reloadOnClose )
		{
			BanditsSingleton<SceneManager>.Instance.LogoutWithoutError();
		}
		else
		{
			BanditsSingleton<PlayerManager>.Instance.SetFlag( "KongregateAccountLink", true );
			BanditsSingleton<PlayerManager>.Instance.Save();
		}
	}
}
#endregion
