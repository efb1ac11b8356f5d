/*
 * Shows a hero's tier as its enum name on a TextMeshPro and swaps the font material to the one
 * assigned for that tier. Awake caches the text component, so SetRank must not be called before
 * Awake has run.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshPro))]
public class RankText : BanditsBehaviour
{
   public Material noviceMaterial;
   public Material adeptMaterial;
   public Material veteranMaterial;
   public Material eliteMaterial;
   public Material championMaterial;

   private TextMeshPro rankText;

   private void Awake()
   {
      this.rankText = this.gameObject.GetSafeComponent<TextMeshPro>();
   }

   public void SetRank(CharacterDataManager.Tier heroRank)
   {
      this.rankText.text = heroRank.ToString();

      switch(heroRank)
      {
         case CharacterDataManager.Tier.Novice:
            this.rankText.fontMaterial = this.noviceMaterial;
            break;
         case CharacterDataManager.Tier.Adept:
            this.rankText.fontMaterial = this.adeptMaterial;
            break;
         case CharacterDataManager.Tier.Veteran:
            this.rankText.fontMaterial = this.veteranMaterial;
            break;
         case CharacterDataManager.Tier.Elite:
            this.rankText.fontMaterial = this.eliteMaterial;
            break;
         case CharacterDataManager.Tier.Champion:
         // Champion and any unlisted tier share the Champion material, so every call sets some
         // material.
         default:
            this.rankText.fontMaterial = this.championMaterial;
            break;
      }
   }
}
