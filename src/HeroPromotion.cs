using UnityEngine;

/// <summary>
/// The promotion reveal: the hero's portrait at its old rank turns into its new one; OnPromotionEffectComplete
/// tells when the reveal is done.
/// </summary>
public class HeroPromotion : BanditsSceneSingleton<HeroPromotion>
{
    public delegate void HeroPromotionDelegate();

    public event HeroPromotionDelegate OnPromotionEffectComplete;

    public CharacterAnimation Animation;
    public SkeletonAnimation Burst;
    public float Duration = 2f;

    public string HeroClass { get; private set; }

    public CharacterDataManager.Tier OriginalRank { get; private set; }

    public void StartEffect(string heroClass, CharacterDataManager.Tier originalRank)
    {
        HeroClass = heroClass;
        OriginalRank = originalRank;
        gameObject.SetActive(true);

        if (Animation != null)
        {
            Animation.SpawnHeroAnimation(heroClass, originalRank, BanditsUtils.PortraitForRank(originalRank));
        }

        if (Burst != null)
        {
            Burst.loop = false;
            Burst.AnimationName = "promote";
        }

        Invoke("EffectComplete", Duration);
    }

    private void EffectComplete()
    {
        gameObject.SetActive(false);

        if (OnPromotionEffectComplete != null)
        {
            OnPromotionEffectComplete();
        }
    }
}
