/*
 * Confirms which side of an account-link conflict to keep; the conflict popup opens it, and
 * SetData picks the message and the action. Keeping theirs stores the conflict popup's token
 * locally and ends in a completion popup that logs out. Keeping ours shows a waiting menu and asks
 * the server to link the current external user.
 */
using UnityEngine;
using NORBERIO;

public class LinkConfirmPopup : PopupSingleton<LinkConfirmPopup>
{
	#region Components

	private TMPro.TextMeshPro description;

	#endregion

	#region Fields

	bool linkTheirs;

	#endregion

	#region UI Messages

	protected override void Init()
	{
		base.Init();
		AssignComponents();
	}

	void AssignComponents()
	{
		// The description text is looked up once by its child path and then cached; SetData writes
		// to it, so Init must have run first.
		if(description == null)
		{
			description = GeneralUtils.FindComponentInChild< TMPro.TextMeshPro >( this.gameObject, "Background/Content/Anchor/Description" );
		}
	}

	public void SetData( bool linkTheirs )
	{
		this.linkTheirs = linkTheirs;

		if( linkTheirs )
		{
			description.text = I2.Loc.ScriptLocalization.Get( "Town/LinkConfirmTheirs" );
		}
		else
		{
			description.text = I2.Loc.ScriptLocalization.Get( "Town/LinkConfirmOurs" );
		}
	}

	private void HandleYesClick()
	{
		if( linkTheirs )
		{
			// The token has to be read before the conflict popup closes below, because its
			// ClosePopup sets ConflictToken to null.
			PlayerPrefs.SetString( "LinkedRefreshToken", BanditsSingleton<LinkConflictPopup>.Instance.ConflictToken );
			PlayerPrefs.Save();

			ClosePopup();

			BanditsSingleton<LinkConflictPopup>.Instance.ClosePopup();

			BanditsSingleton<LinkCompletePopup>.Instance.SetData( true );
			BanditsSingleton<LinkCompletePopup>.Instance.OpenPopup();
		}
		else
		{
			// Show waiting popup
			BanditsSingleton<PurchaseWaiting>.Instance.ShowMenu();

			KongregateAPI kongApi = KongregateAPI.GetAPI();

			LGSingleton<NORBERIO.Network.LGServerCommunication>.Instance.LinkKongregateAccount(
				kongApi.Services.GetUserId(),
				kongApi.Services.GetGameAuthToken(),
				true,
				delegate(NORBERIO.Network.LGServerCommunication.LGResponse serverResponse)
				{
					// Only a successful response hides the waiting menu, closes both popups and
					// moves on to the completion popup.
					if( serverResponse.Success )
					{
						// Hide waiting popup
						BanditsSingleton<PurchaseWaiting>.Instance.HideMenu();

						ClosePopup();

						BanditsSingleton<LinkConflictPopup>.Instance.ClosePopup();

						BanditsSingleton<LinkCompletePopup>.Instance.SetData( false );
						BanditsSingleton<LinkCompletePopup>.Instance.OpenPopup();
					}
				} );
		}
	}
}
#endregion
