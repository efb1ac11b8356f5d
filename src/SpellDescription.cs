using UnityEngine;

using Random = UnityEngine.Random;

using TMPro;

public class SpellDescription : BanditsBehaviour
{
    public TextMeshPro spellName;
    public TextMeshPro spellDescription;
    public TextMeshPro spellCost;
    public CharacterAnimation Caster;
    public MountAnimation CasterMount;
    public bool ShowCaster;

    /// <summary>
    /// Use this method to set a particular spell card to the window.
    /// </summary>
    public void SetData(CharacterDataManager.SpellData spellData, Hero spellCaster = null, int cost = 0)
    {
        if (spellData != null)
        {
            spellName.text = spellData.LocalizedName;
            spellDescription.text = spellData.LocalizedDescription;

            // Check to see if we are showing a spell cost.
            if (cost > 0)
            {
                spellCost.transform.parent.gameObject.SetActive(true);
                spellCost.text = cost.ToString();
            }

            // Check if we should show the spell cost.
            else if (spellCaster != null)
            {
                // Check to see if this spell costs anything.
                cost = spellCaster.SpellCost(spellData);
                if (cost > 0)
                {
                    spellCost.transform.parent.gameObject.SetActive(true);
                    spellCost.text = cost.ToString();
                }
                else
                {
                    spellCost.transform.parent.gameObject.SetActive(false);
                }
            }

            // Don't show spell cost.
            else
            {
                spellCost.transform.parent.gameObject.SetActive(false);
            }

            // Turn off caster visuals.
            Caster.gameObject.SetActive(false);
            CasterMount.gameObject.SetActive(false);

            // Show the transmogrified visual for our caster.
            if (spellCaster == null || !spellCaster.IsMount)
            {
                if (spellCaster != null && ShowCaster)
                {
                    Caster.gameObject.SetActive(true);
                    Caster.SpawnHeroAnimation(spellCaster.DuelProfile.HeroProfile.HeroClass, spellCaster.DuelProfile.HeroProfile.HeroTier, "head");
                }
                else
                {
                    Caster.gameObject.SetActive(false);
                }
            }
                // Show mount visual.
            else
            {
                if (spellCaster != null && ShowCaster)
                {
                    CasterMount.gameObject.SetActive(true);
                    CasterMount.SpawnAnimation(spellCaster.DuelProfile.HeroProfile.HeroClass, spellCaster.DuelProfile.HeroProfile.HeroClass.ToLower(), false, false);
                }
                else
                {
                    CasterMount.gameObject.SetActive(false);
                }
            }
        }
    }
}
