/*
 * Thin wrapper over the required Popup component: it opens that popup on request, and when train
 * is clicked it closes the popup and raises OnTrain.
 */
using UnityEngine;

[ RequireComponent( typeof( Popup ) ) ]
public class MaxLevelPopup : BanditsBehaviour
{
	#region Properties

	/// <summary>
	/// Starts with an empty handler, so OnTrain() can be raised without a null check.
	/// </summary>
	public event MaxLevelPopupDelegate OnTrain = delegate() {};

	#endregion
	#region Components

	private Popup internalPopup;

	#endregion

	#region Delegates

	public delegate void MaxLevelPopupDelegate();

	#endregion

	#region Behavior

	private void Start()
	{
		internalPopup = GetComponent< Popup >();
	}

	public void OpenPopup()
	{
		internalPopup.OpenPopup();
	}

	private void HandleTrainClick()
	{
		internalPopup.ClosePopup();
		
		// execute the callback
		OnTrain();
	}

	#endregion
}
