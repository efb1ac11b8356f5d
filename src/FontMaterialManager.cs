using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The font material of each rarity's colour, for names shown in their rarity.
/// </summary>
public class FontMaterialManager : BanditsSingleton<FontMaterialManager>
{
    private readonly Dictionary<CharacterDataManager.Rarity, Material> materials = new Dictionary<CharacterDataManager.Rarity, Material>();

    public Material FindMaterial(CharacterDataManager.Rarity rarity)
    {
        Material material;
        if (!materials.TryGetValue(rarity, out material))
        {
            material = Resources.Load<Material>("Fonts/Materials/" + rarity.ToString());
            materials[rarity] = material;
        }

        return material;
    }
}
