/*
 * Additively loads the scene named StaticScene at most once, guarded by a flag, when this
 * singleton initializes.
 */
using UnityEngine;

public class StaticSceneLoader : BanditsSingleton<StaticSceneLoader>
{
	private bool staticLoaded;

	protected override void Init()
	{
		base.Init();
		if (!staticLoaded)
		{
			staticLoaded = true;
			Application.LoadLevelAdditive("StaticScene");
		}
	}
}
