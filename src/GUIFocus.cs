using UnityEngine;

public class GUIFocus : MonoBehaviour
{
	public string firstFocusControl = "usernameTextField";	// Name of the control to focus on start

	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}

	void Awake()
	{
		GUI.FocusControl(firstFocusControl);	// Focus the gui on this control
	}
}
