/// <summary>
/// Spend button whose click override only calls the base ResourcesSpendButton handling.
/// </summary>
public class ConstructionSpendButton : ResourcesSpendButton
{
	protected override void ResourcesSpendButtonClick()
	{
		base.ResourcesSpendButtonClick();
	}
}
