/*
 * Holds the server's conflict token while the player picks which linked account to keep; either
 * choice opens the confirm popup, which reads ConflictToken before closing this one.
 */
using UnityEngine;

public class LinkConflictPopup : PopupSingleton<LinkConflictPopup>
{
	#region Properties

	public string ConflictToken { get; private set; }

	#endregion

	#region UI Messages

	public void SetData( string conflictToken )
	{
		ConflictToken = conflictToken;
	}

	public override void ClosePopup()
	{
		base.ClosePopup();
		
		// Closing always drops the token and sets the account-link flag, whichever path closed the
		// popup.
		ConflictToken = null;

		BanditsSingleton<PlayerManager>.Instance.SetFlag( "KongregateAccountLink", true );
	}

	private void HandleTheirsClick()
	{
		BanditsSingleton<LinkConfirmPopup>.Instance.SetData( true );
		BanditsSingleton<LinkConfirmPopup>.Instance.OpenPopup();
	}

	private void HandleOursClick()
	{
		BanditsSingleton<LinkConfirmPopup>.Instance.SetData( false );
		BanditsSingleton<LinkConfirmPopup>.Instance.OpenPopup();
	}
}

#endregion
