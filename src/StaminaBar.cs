/// <summary>
/// A resource bar bound to the stamina resource, set up at Start.
/// </summary>
public class StaminaBar : ResourceBar
{
   private void Start()
   {
      this.Setup(BanditsSingleton<ResourceDataManager>.Instance.StaminaID);
   }
}
