/*
 * Sets up a debug duel when a scene starts in the editor with no duel already running, and
 * otherwise removes itself. Empty DuelName uses the inspector DuelData; any other value is looked
 * up by name at mastery All.
 */
using UnityEngine;

public class DebugDuel : BanditsBehaviour
{
	public string DuelName;
	public DuelDataManager.DuelData DuelData;

	private void Start()
	{
		if (BanditsSingleton<GameManager>.Instance.CurrentDuel == null && Application.isEditor && Debug.isDebugBuild)
		{
			if (string.IsNullOrEmpty(DuelName))
			{
				BanditsSingleton<GameManager>.Instance.SetupDebugDuel(DuelData);
			}
			else
			{
				BanditsSingleton<GameManager>.Instance.SetupDebugDuel(BanditsSingleton<DuelDataManager>.Instance.FindDuel(DuelName, ZoneDataManager.Mastery.All));
			}
		}
		else
		{
			// Any failed condition (duel already set, not in the editor, or not a debug build)
			// removes this whole game object.
			Destroy(this.gameObject);
		}
	}
}
