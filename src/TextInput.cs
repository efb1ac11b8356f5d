public class TextInput : UnityEngine.MonoBehaviour {

	public bool showLabel = false; // if true, then we'll be typing something in
	public string stringValue = "Hello World"; // our new string initialized with the value we want it to start with
	
	public string controlName = "ss";
	
	void OnGUI(){
		if (!showLabel){
			return;
		}
		UnityEngine.GUI.SetNextControlName(controlName);
		UnityEngine.Vector3 screenPos = tk2dCamera.Instance.GetComponent<UnityEngine.Camera>().WorldToScreenPoint(transform.position);	
		stringValue = UnityEngine.GUI.TextField( new UnityEngine.Rect(screenPos.x, UnityEngine.Screen.height-screenPos.y, 300, 20), stringValue);
	}
}
