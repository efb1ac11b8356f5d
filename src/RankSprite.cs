/*
 * Shows a hero's rank as a row of star sprites. The hero's rarity sets how many stars appear,
 * through the top tier that rarity can reach, and the hero's current tier sets how many of them
 * are filled. SetRank hides every star first, then turns on and lays out only the needed ones
 * along a curve centred on zero, so it can be called again whenever the hero changes.
 */
using System.Collections.Generic;

using UnityEngine;

public class RankSprite : BanditsBehaviour
{
   /// <summary>
   /// SetRank indexes this list from zero up to the star count, so it needs as many entries as the
   /// largest count, which is five for Champion.
   /// </summary>
   public List<tk2dSprite> stars;
   
   public float HorizontalDelta = 0;
   public float VerticalDelta = 0;

   public void SetRank(CharacterDataManager.Tier heroRank, CharacterDataManager.Rarity heroRarity)
   {
      foreach(tk2dSprite p_sprite in this.stars)
      {
         p_sprite.gameObject.SetActive(false);
      }

      int numberOfUIStars = 0;

      CharacterDataManager.Tier rarityMaxRank = CharacterDataManager.MaxRank(heroRarity);

      // The total star count comes from the rarity's maximum tier, from Novice 1 through Champion
      // 5. Any other tier gives 0, and then SetRank shows no stars.
      switch(rarityMaxRank)
      {
         case CharacterDataManager.Tier.Novice:
            numberOfUIStars = 1;
            break;
         case CharacterDataManager.Tier.Adept:
            numberOfUIStars = 2;
            break;
         case CharacterDataManager.Tier.Veteran:
            numberOfUIStars = 3;
            break;
         case CharacterDataManager.Tier.Elite:
            numberOfUIStars = 4;
            break;
         case CharacterDataManager.Tier.Champion:
            numberOfUIStars = 5;
            break;
         default:
            numberOfUIStars = 0;
            break;
      }

      int numberOfHeroStars = 0;

      switch(heroRank)
      {
         case CharacterDataManager.Tier.Novice:
            numberOfHeroStars = 1;
            break;
         case CharacterDataManager.Tier.Adept:
            numberOfHeroStars = 2;
            break;
         case CharacterDataManager.Tier.Veteran:
            numberOfHeroStars = 3;
            break;
         case CharacterDataManager.Tier.Elite:
            numberOfHeroStars = 4;
            break;
         case CharacterDataManager.Tier.Champion:
            numberOfHeroStars = 5;
            break;
         default:
            numberOfHeroStars = 0;
            break;
      }

      // Centres the row. With five stars and HorizontalDelta 10, x starts at -20 and steps up to
      // 20. z starts at -0.5 and rises by 0.1 per star, and each star's offset is added to its
      // current z.
      float x = -HorizontalDelta * ((numberOfUIStars - 1) * 0.5f);
      float y = 0f;
      float z = numberOfUIStars * -0.1f;

      if (numberOfUIStars == 3
            || numberOfUIStars == 4)
      {
         y = -VerticalDelta * 0.5f;
      }
      else if (numberOfUIStars == 5)
      {
         y = -VerticalDelta;
      }

      float deltaY = VerticalDelta;
      float[] verticalPositions = new float[numberOfUIStars];
      // Heights are mirrored from both ends toward the middle, and each step is 0.7 of the one
      // before. With five stars and VerticalDelta v, indices 0 and 4 get -v, 1 and 3 get -2v, and
      // 2 gets -2.7v, so the middle sits lowest. halfSize rounds up so that an odd centre slot is
      // filled.
      int halfSize = (verticalPositions.Length % 2 == 0) ? verticalPositions.Length/2 : (verticalPositions.Length/2)+1;
      for(int i = 0; i < halfSize; ++i)
      {
         verticalPositions[i] = verticalPositions[verticalPositions.Length-1-i] = y;
         y -= deltaY;
         deltaY *= 0.7f;
      }

      for (int i = 0; i < numberOfUIStars; ++i)
      {
         this.stars[i].gameObject.SetActive(true);

         // Stars before the hero's own tier count are filled and the rest are empty. For example,
         // a Veteran on a Champion-capped rarity shows three filled stars out of five.
         if (i < numberOfHeroStars)
         {
            this.stars[i].SetSprite(this.stars[i].GetSpriteIdByName("starFilled"));
         }
         else
         {
            this.stars[i].SetSprite(this.stars[i].GetSpriteIdByName("starEmpty"));
         }

         this.stars[i].transform.localPosition = new Vector3(x, verticalPositions[i], this.stars[i].transform.localPosition.z + z);
         x += HorizontalDelta;
         z += 0.1f;
      }
   }
}
