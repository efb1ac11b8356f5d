/*
 * Reports whether the pointer has moved at least TresholdLimit (10) screen units from where the
 * left mouse button was pressed.
 */
using UnityEngine;

public class MouseThreshold : BanditsSceneSingleton<MouseThreshold> 
{
	#region Fields

	public bool ThresholdReached { get; private set; }
	static float TresholdLimit = 10;
	bool checkThreshold;
	Vector3 downMousePosition;

	#endregion //Fields

	#region Methods

	/// <summary>
	/// ThresholdReached resets on each press and stays true once set until the next press; movement
	/// after release is not checked.
	/// </summary>
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			downMousePosition = Input.mousePosition;
			ThresholdReached = false;
			checkThreshold = true;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			checkThreshold = false;
		}
		else if (checkThreshold)
		{
			Vector3 overallDistance = downMousePosition - Input.mousePosition;
			if (overallDistance.magnitude >= TresholdLimit)
			{
				ThresholdReached = true;
				checkThreshold = false;
			}
		}
	}

	#endregion //Methods
}
