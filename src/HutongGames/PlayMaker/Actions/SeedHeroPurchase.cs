/*
 * Passes a class name and tier to the town manager as the next hero purchase to seed, then
 * finishes at once; Reset leaves both fields unchanged.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

namespace HutongGames.PlayMaker.Actions {
	[ActionCategory("Little Bandits: Town")]
	public class SeedHeroPurchase : FsmStateAction {

		// Passed in
		[Tooltip("The class to seed as the next hero purchase.")]
		public FsmString SeedClass;
		[Tooltip("The tier to seed as the next hero purchase.")]
		public CharacterDataManager.Tier SeedTier;

		public SeedHeroPurchase() {
		}


		public override void Reset() {
		}

		public override void OnEnter() {
			BanditsSingleton<TownManager>.Instance.SeedHeroPurchase(SeedClass.Value, SeedTier);
			Finish();
		}

	}
}
