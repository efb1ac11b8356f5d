/*
 * Builds and drives a resizable nine-part wooden frame popup. Start lays out the corners, edges
 * and centre from Width and Height in units, then hides the popup unless openOnStartup is set.
 * OpenPopup and ClosePopup show or hide it, using SetActive or GeneralUtils.ToggleGameObject
 * depending on useActive, and toggle the parent popup's backdrop. Only on a real state change,
 * tracked by isOpen, do they register or remove a back-button callback, adjust the camera-drag
 * input counter and raise OnOpen or OnClose.
 */
using TMPro;
using UnityEngine;

public class WoodPopup : BanditsBehaviour
{
	public delegate void PopupDelegate();

	/// <summary>
	/// The lowercase backdrop is the one a child popup toggles when the sliced Backdrop is unset.
	/// </summary>
	public tk2dSprite backdrop;

	public tk2dSlicedSprite Backdrop;

	public TextMeshPro HeaderText;

	/// <summary>
	/// Width and Height are counts of UnitWidth and UnitHeight (2 each) added to the 11-unit base
	/// frame.
	/// </summary>
	public int Width = 1;

	public int Height = 1;

	public int HeaderHeight = 39;

	public int FooterHeight = 39;

	/// <summary>
	/// Guards the bookkeeping in OpenPopup and ClosePopup, so repeated calls don't register
	/// duplicate callbacks or unbalance EnableInput.
	/// </summary>
	protected bool isOpen;

	public bool openOnStartup;

	public bool useActive;

	public bool ResetPositionOnAwake;

	public Vector2 StartPosition;

	public bool backdropClose = true;

	private static int BaseWidth = 11;

	private static int BaseHeight = 11;

	private static int UnitWidth = 2;

	private static int UnitHeight = 2;

	public bool IsOpen
	{
		get
		{
			return this.isOpen;
		}
	}

	/// <summary>
	/// When set, this popup hides the parent's backdrop while it is open and shows it again on
	/// close.
	/// </summary>
	public WoodPopup Parent { get; set; }

	public event WoodPopup.PopupDelegate OnOpen;

	public event WoodPopup.PopupDelegate OnClose;

	protected virtual void Awake()
	{
		if (this.ResetPositionOnAwake)
		{
			// Keeps the current z and replaces only x and y with StartPosition.
			base.transform.localPosition = new Vector3(this.StartPosition.x, this.StartPosition.y, base.transform.localPosition.z);
		}
	}

	protected virtual void Start()
	{
		// Layout runs even when the popup starts hidden, so the frame is already sized when it
		// first opens.
		this.BuildPopup();
		if (!this.openOnStartup)
		{
			if (this.useActive)
			{
				base.gameObject.SetActive(false);
			}
			else
			{
				GeneralUtils.ToggleGameObject(base.gameObject, false);
			}
		}
	}

	private void OnDestroy()
	{
		// Removes any back-button callback this popup left registered. This is skipped while
		// GameManager isn't initialized.
		if (!BanditsSingleton<GameManager>.Initialized)
		{
			return;
		}
		BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
	}

	protected void HandleBackdropClicked()
	{
		if (!this.backdropClose)
		{
			return;
		}
		this.ClosePopup();
	}

	public virtual void OpenPopup()
	{
		// Showing happens on every call, even if the popup is already open; only the bookkeeping
		// below is guarded.
		if (this.useActive)
		{
			base.gameObject.SetActive(true);
		}
		else
		{
			GeneralUtils.ToggleGameObject(base.gameObject, true);
		}
		if (this.Parent != null)
		{
			if (this.Parent.Backdrop == null)
			{
				this.Parent.backdrop.gameObject.SetActive(false);
			}
			else
			{
				this.Parent.Backdrop.gameObject.SetActive(false);
			}
		}
		if (!this.isOpen)
		{
			// The back button closes the popup under the same backdropClose rule as a backdrop
			// click.
			BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, delegate
			{
				if (this.backdropClose)
				{
					this.ClosePopup();
				}
			});
			if (BanditsSingleton<CameraDrag>.Initialized)
			{
				// EnableInput is incremented once per open and decremented once per close, and the
				// isOpen guard keeps the two balanced.
				BanditsSingleton<CameraDrag>.Instance.EnableInput++;
			}
			if (this.OnOpen != null)
			{
				this.OnOpen();
			}
			// isOpen is set after OnOpen runs, so handlers still see IsOpen as false.
			this.isOpen = true;
		}
	}

	public virtual void ClosePopup()
	{
		if (this.useActive)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			GeneralUtils.ToggleGameObject(base.gameObject, false);
		}
		if (this.Parent != null)
		{
			if (this.Parent.Backdrop == null)
			{
				this.Parent.backdrop.gameObject.SetActive(true);
			}
			else
			{
				this.Parent.Backdrop.gameObject.SetActive(true);
			}
		}
		if (this.isOpen)
		{
			BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);
			if (BanditsSingleton<CameraDrag>.Initialized)
			{
				BanditsSingleton<CameraDrag>.Instance.EnableInput--;
			}
			if (this.OnClose != null)
			{
				this.OnClose();
			}
			// isOpen is likewise cleared after OnClose runs, so handlers still see IsOpen as true.
			this.isOpen = false;
		}
	}

	public void BuildPopup()
	{
		tk2dSprite topLeft = base.transform.FindChild("Top").FindChild("Left").GetComponent<tk2dSprite>();
		tk2dTiledSprite topCenter = base.transform.FindChild("Top").FindChild("Center").GetComponent<tk2dTiledSprite>();
		tk2dSprite topRight = base.transform.FindChild("Top").FindChild("Right").GetComponent<tk2dSprite>();
		tk2dTiledSprite middleLeft = base.transform.FindChild("Middle").FindChild("Left").GetComponent<tk2dTiledSprite>();
		tk2dTiledSprite middleCenter = base.transform.FindChild("Middle").FindChild("Center").GetComponent<tk2dTiledSprite>();
		tk2dTiledSprite middleRight = base.transform.FindChild("Middle").FindChild("Right").GetComponent<tk2dTiledSprite>();
		tk2dSprite bottomLeft = base.transform.FindChild("Bottom").FindChild("Left").GetComponent<tk2dSprite>();
		tk2dTiledSprite bottomCenter = base.transform.FindChild("Bottom").FindChild("Center").GetComponent<tk2dTiledSprite>();
		tk2dSprite bottomRight = base.transform.FindChild("Bottom").FindChild("Right").GetComponent<tk2dSprite>();
		// On the SD asset platform, a half-unit nudge is applied to the top centre and bottom
		// pieces. Elsewhere, or with no PlatformManager, the offset is 0.
		float sdOffset = (!BanditsSingleton<PlatformManager>.Initialized || BanditsSingleton<PlatformManager>.Instance.CurrentPlatform != PlatformManager.AssetPlatform.SD) ? 0f : 0.5f;
		// Corners sit at ±(BaseWidth/2 + Width·UnitWidth/2) and ±(BaseHeight/2 +
		// Height·UnitHeight/2). Example with Width 10 and Height 5: x = ±(5.5 + 10) = ±15.5 and y
		// = 5.5 + 5 = 10.5.
		topLeft.transform.localPosition = new Vector3(-((float)WoodPopup.BaseWidth * 0.5f) - (float)this.Width * 0.5f * (float)WoodPopup.UnitWidth, (float)WoodPopup.BaseHeight * 0.5f + (float)this.Height * 0.5f * (float)WoodPopup.UnitHeight, 0f);
		topCenter.transform.localPosition = new Vector3(0f, (float)WoodPopup.BaseHeight * 0.5f - sdOffset + (float)this.Height * 0.5f * (float)WoodPopup.UnitHeight, 0f);
		topRight.transform.localPosition = new Vector3((float)WoodPopup.BaseWidth * 0.5f + (float)this.Width * 0.5f * (float)WoodPopup.UnitWidth, (float)WoodPopup.BaseHeight * 0.5f + (float)this.Height * 0.5f * (float)WoodPopup.UnitHeight, 0f);
		// The centre strips span Width·UnitWidth, e.g. 20 for Width 10. Their thickness comes from
		// HeaderHeight for the top and FooterHeight for the bottom.
		topCenter.dimensions = new Vector2((float)(this.Width * WoodPopup.UnitWidth), (float)this.HeaderHeight);
		middleLeft.transform.localPosition = new Vector3(-((float)WoodPopup.BaseWidth * 0.5f) - (float)this.Width * 0.5f * (float)WoodPopup.UnitWidth, 0f, 0f);
		middleRight.transform.localPosition = new Vector3((float)WoodPopup.BaseWidth * 0.5f + (float)this.Width * 0.5f * (float)WoodPopup.UnitWidth, 0f, 0f);
		// The side strips are BaseWidth wide and as tall as the middle, Height·UnitHeight.
		middleLeft.dimensions = new Vector2((float)WoodPopup.BaseWidth, (float)(this.Height * WoodPopup.UnitHeight));
		middleCenter.dimensions = new Vector2((float)(this.Width * WoodPopup.UnitWidth), (float)(this.Height * WoodPopup.UnitHeight));
		middleRight.dimensions = new Vector2((float)WoodPopup.BaseWidth, (float)(this.Height * WoodPopup.UnitHeight));
		bottomLeft.transform.localPosition = new Vector3(-((float)WoodPopup.BaseWidth * 0.5f + sdOffset) - (float)this.Width * 0.5f * (float)WoodPopup.UnitWidth, -((float)WoodPopup.BaseHeight * 0.5f - sdOffset) - (float)this.Height * 0.5f * (float)WoodPopup.UnitHeight, 0f);
		bottomCenter.transform.localPosition = new Vector3(0f, -((float)WoodPopup.BaseHeight * 0.5f) - (float)this.Height * 0.5f * (float)WoodPopup.UnitHeight, 0f);
		bottomRight.transform.localPosition = new Vector3((float)WoodPopup.BaseWidth * 0.5f - sdOffset + (float)this.Width * 0.5f * (float)WoodPopup.UnitWidth, -((float)WoodPopup.BaseHeight * 0.5f - sdOffset) - (float)this.Height * 0.5f * (float)WoodPopup.UnitHeight, 0f);
		bottomCenter.dimensions = new Vector2((float)(this.Width * WoodPopup.UnitWidth), (float)this.FooterHeight);
		// The touch-blocking collider is optional; without the child or its BoxCollider, the
		// layout ends here.
		Transform swallowTouch = base.transform.FindChild("SwallowTouch");
		if (swallowTouch == null)
		{
			return;
		}
		BoxCollider swallowCollider = swallowTouch.GetComponent<BoxCollider>();
		if (swallowCollider == null)
		{
			return;
		}
		// The collider covers the inner area plus a fixed margin of 35 in width and 50 in height,
		// e.g. 55 by 60 for Width 10 and Height 5. The two-argument Vector3 leaves z at 0.
		swallowCollider.size = new Vector3((float)(this.Width * WoodPopup.UnitWidth) + 35f, (float)(this.Height * WoodPopup.UnitHeight) + 50f);
	}
}
