/*
 * Starts or stops automatic dueling by toggling the DuelUIManager, sending the matching event to
 * the attached PlayMakerFSM and playing a sound. Starting needs auto-battle off and the duel
 * unfinished; ending needs it on.
 */
using UnityEngine;

[RequireComponent(typeof(PlayMakerFSM))]
public class AutoBattle : BanditsBehaviour
{
	private PlayMakerFSM fsm;

	private void Awake()
	{
		fsm = GetComponent<PlayMakerFSM>();
	}

	public void StartAutoBattle()
	{
		if (!BanditsSingleton<DuelManager>.Instance.IsAutoBattle && BanditsSingleton<DuelManager>.Instance.duelResult == DuelManager.DuelResult.DuelNotOver)
		{
			BanditsSingleton<DuelUIManager>.Instance.ToggleAutoBattle();
			fsm.SendEvent("StartAutoBattle");
			S13Audio.AudioManager.Instance.InvokeEvent("evt_autoduel_appear", 0f);
		}
	}

	public void EndAutoBattle()
	{
		if (BanditsSingleton<DuelManager>.Instance.IsAutoBattle)
		{
			BanditsSingleton<DuelUIManager>.Instance.ToggleAutoBattle();
			fsm.SendEvent("EndAutoBattle");
			S13Audio.AudioManager.Instance.InvokeEvent("evt_autoduel_done", 0f);
		}
	}
}
