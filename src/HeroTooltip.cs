using UnityEngine;

/// <summary>
/// The tooltip of a hero: its class, rarity and faction.
/// </summary>
public class HeroTooltip : BaseTooltip<HeroTooltip>
{
    public TMPro.TextMeshPro Name;

    public CharacterDataManager.HeroData HeroData { get; private set; }

    public void SetData(CharacterDataManager.HeroData heroData)
    {
        HeroData = heroData;

        if (Name != null)
        {
            Name.text = heroData.ClassData.Character.LocalizedName;
        }
        if (Description != null)
        {
            Description.text = heroData.ClassData.LocalizedRarity + "\n" + heroData.ClassData.LocalizedDescription;
        }
    }
}
