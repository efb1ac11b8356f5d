/*
 * Fills a hero box from a HeroProfile. SetData passes the profile to heroInterface, sets the
 * background sprite from the class's rarity, and shows or hides the optional levelMaxed marker.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class HeroBoxItem : BanditsBehaviour
{
    public HeroInterface heroInterface;
    [SerializeField] public GameObject levelMaxed;

	protected CharacterDataManager.HeroData heroData;
    private tk2dSprite background;
    
    public HeroProfile Profile { get; private set; }

    private void Awake()
    {
        background = GetComponent<tk2dSprite>();
    }

    public void SetData(HeroProfile heroProfile) 
    {
        // Profile is stored before the null check, so SetData(null) clears Profile and leaves the
        // visuals unchanged.
        Profile = heroProfile;

        if (heroProfile == null)
        {
            return;
        }
        
        heroInterface.SetData(heroProfile);
        SetBackground(heroProfile.HeroClass);
        
	    var klass = CharacterDataManager.Instance.FindClass(heroProfile.HeroClass);
        // The marker is shown only when IsCap() is true and HeroLevel is still below the max level
        // for the class's rarity. Otherwise it is hidden, and nothing happens if levelMaxed is not
        // assigned.
        if (heroProfile.IsCap() && heroProfile.HeroLevel < CharacterDataManager.MaxLevelForRarity(klass.Rarity))
        {
            if (levelMaxed != null)
            {
                levelMaxed.gameObject.SetActive(true);
            }
        }
        else
        {
             if (levelMaxed != null)
            {
                levelMaxed.gameObject.SetActive(false);
            }
        }
    }

    public void SetBackground(string heroClass) 
    {
        var klass = CharacterDataManager.Instance.FindClass(heroClass);
        // SetBackground can run before Awake, so the sprite is fetched here if Awake has not
        // cached it yet.
        if (background == null)
        {
            background = GetComponent<tk2dSprite>();
        }
        
        if (klass != null)
        {
            // The sprite name is "boxHero" plus the rarity's text. A class that cannot be found
            // gets "boxHeroEmpty".
            background.spriteId = background.GetSpriteIdByName("boxHero" + klass.Rarity.ToString());
        }
        else
        {
            background.spriteId = background.GetSpriteIdByName("boxHeroEmpty");
        }
    }
}
