using UnityEngine;

public class AddAsInteract : BanditsBehaviour {
  private void Awake() {
    BanditsSingleton<InteractDelegate>.Instance.AddInteract(this.gameObject);
  } // end Awake
} // end AddAsInteract
