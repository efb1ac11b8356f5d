/*
 * Shows up to three hero slots for the player's team inside a SlicedBox that is widened to fit
 * them. Awake looks up the slots and the box by child path, and Start subscribes to the
 * team-change event and draws once. Each change hides every slot, then fills and shows the first
 * ones in team order.
 */
using UnityEngine;

public class TeamPanel : BanditsBehaviour
{
   private TeamPanelHero heroOne;
   private TeamPanelHero heroTwo;
   private TeamPanelHero heroThree;

   private SlicedBox slicedBox;

   private void Awake()
   {
      this.AssignComponents();
   }

   private void Start()
   {
      BanditsSingleton<PlayerManager>.Instance.OnTeamChange += this.HandleTeamChange;

      this.HandleTeamChange();
   }

   private void OnDestroy()
   {
      if(BanditsSingleton<PlayerManager>.Initialized)
      {
         BanditsSingleton<PlayerManager>.Instance.OnTeamChange -= this.HandleTeamChange;
      }
   }

   private void AssignComponents()
   {
      // Each lookup runs only while its field is still null, so repeated calls keep what was
      // already found.
      if(this.heroOne == null)
      {
         this.heroOne = this.gameObject.FindComponentInChild<TeamPanelHero>("SlicedBox/Background/Content/Anchor/HeroOne");
      }

      if(this.heroTwo == null)
      {
         this.heroTwo = this.gameObject.FindComponentInChild<TeamPanelHero>("SlicedBox/Background/Content/Anchor/HeroTwo");
      }

      if(this.heroThree == null)
      {
         this.heroThree = this.gameObject.FindComponentInChild<TeamPanelHero>("SlicedBox/Background/Content/Anchor/HeroThree");
      }

      if(this.slicedBox == null)
      {
         this.slicedBox = this.gameObject.FindComponentInChild<SlicedBox>("SlicedBox");
      }
   }

   public void HandleTeamChange()
   {
      this.heroOne.gameObject.SetActive(false);
      this.heroTwo.gameObject.SetActive(false);
      this.heroThree.gameObject.SetActive(false);

      int numOfHeroes = BanditsSingleton<PlayerManager>.Instance.NumberOfTeamHeroes;

      if(numOfHeroes > 0)
      {
         // Team positions passed to AttackerAtCount start at 1, not 0.
         this.heroOne.SetData(BanditsSingleton<PlayerManager>.Instance.AttackerAtCount(1));
         this.heroOne.gameObject.SetActive(true);
      }
      if(numOfHeroes > 1)
      {
         this.heroTwo.SetData(BanditsSingleton<PlayerManager>.Instance.AttackerAtCount(2));
         this.heroTwo.gameObject.SetActive(true);
      }
      if(numOfHeroes > 2)
      {
         this.heroThree.SetData(BanditsSingleton<PlayerManager>.Instance.AttackerAtCount(3));
         this.heroThree.gameObject.SetActive(true);
      }

      // Width grows by 75 per hero: 85, 160, 235. With no heroes or more than three, the width is
      // left as it was. A changed Width rebuilds the box and moves its anchors.
      if(numOfHeroes == 1)
      {
         this.slicedBox.Width = 85;
      }
      else if(numOfHeroes == 2)
      {
         this.slicedBox.Width = 160;
      }
      else if(numOfHeroes == 3)
      {
         this.slicedBox.Width = 235;
      }
   }
}
