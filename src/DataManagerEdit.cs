/*
 * Reloads game data outside play mode by asking ValidationDataManager to parse editor data; in
 * play mode the component destroys itself instead.
 */
using UnityEngine;


using DisableLogging;

public class DataManagerEdit : BanditsSingleton<DataManagerEdit> {
	protected override void Init() {
		if (Application.isPlaying) {
			Destroy(this);
			return;
		}

		Reload();
	}

	public void Reload() {
		BanditsSingleton<ValidationDataManager>.Instance.ParseEditor();

		Logger.Log("Reloaded all game data resources.");
	}
}
