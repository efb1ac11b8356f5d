/*
 * PlayMaker action that gets the Hero component on the chosen object, asks its HeroButton to hide
 * the selection with the Dim flag passed through, and finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Little Bandits: Duel")]
	public class HideSelection : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Hero))]
		[Tooltip("The Hero to hide the selection of.")]
		public FsmGameObject Hero;

		[Tooltip("Whether or not to dim the hero.")]
		public FsmBool Dim;

		public override void Reset()
		{
            this.Hero = null;
            this.Dim = false;
		}

		public override void OnEnter()
		{
			Hero hero = this.Hero.Value.GetComponent<Hero>();
			hero.HeroButton.HideSelection(this.Dim.Value);

			this.Finish();
		}
	}
}
