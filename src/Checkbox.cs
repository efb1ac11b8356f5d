/// <summary>
/// Keeps a boolean toggle state mirrored by the checkmark sprite's active state. Awake seeds it
/// from the serialized Status field, and every SetToggle or HandleClick call updates the sprite and
/// notifies OnCheckboxToggle subscribers.
/// </summary>
public class Checkbox : BanditsBehaviour
{
	public delegate void CheckboxDelegate(bool currentStatus);

	public tk2dSprite Checkmark;

	public bool Status;

	private bool currentStatus;

	public event CheckboxDelegate OnCheckboxToggle;

	private void Awake()
	{
		currentStatus = Status;
		Checkmark.gameObject.SetActive(Status);
	}

	public void SetToggle(bool toggle)
	{
		currentStatus = toggle;
		Checkmark.gameObject.SetActive(currentStatus);
		if (this.OnCheckboxToggle != null)
		{
			this.OnCheckboxToggle(currentStatus);
		}
	}

	private void HandleClick()
	{
		SetToggle(!currentStatus);
	}
}
