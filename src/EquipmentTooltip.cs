/*
 * Fills the equipment tooltip for one item and, when a hero is given, marks requirements the hero
 * misses and compares the item with what the hero wears in the same slot. Rings and belts list
 * localized modifier names beside value strings, while charms show a wrapped description instead.
 * When the comparison applies, a third column of coloured deltas and arrows is built, modifiers
 * found only on the worn item are appended as zero rows, and the columns are recentred. SetData
 * only sets SlicedBox.Width and Height; ShowTooltip then builds and positions the box, and each
 * completed SetData counts one request for CloseTooltip.
 */
using System.Collections.Generic;

public class EquipmentTooltip : BaseTooltip<EquipmentTooltip>
{
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro equipmentName;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro equipmentRarity;
    [UnityEngine.SerializeField]
    private IconAlignment equipmentFaction;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro equipmentLevel;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro equipmentStats;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro equipmentValues;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject arrowRoot;
    [UnityEngine.SerializeField]
    private List<tk2dSprite> arrowSprites;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro equipmentDeltas;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshPro spellDescription;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject descriptionRoot;

    public void SetData(EquipmentDataManager.EquipmentItemData itemData, HeroProfile heroProfile)
    {
        // Null data returns before itemCounts is incremented, so it needs no matching
        // CloseTooltip.
        if (itemData == null)
        {
            return;
        }

        equipmentName.text = itemData.LocalizedName;
        // Meshed now so equipmentName.bounds is current for the charm description width and the
        // final box width.
        equipmentName.ForceMeshUpdate();
        equipmentRarity.text = I2.Loc.ScriptLocalization.Get("Rarity/" + itemData.Template.Rarity.ToString(), false);
        equipmentRarity.fontMaterial = BanditsSingleton<FontMaterialManager>.Instance.FindMaterial(itemData.Template.Rarity);
        equipmentLevel.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get("Other/RequiresLevel", false), "level", itemData.Template.Level.ToString());
        equipmentFaction.SetData(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(itemData.Faction), I2.Loc.ScriptLocalization.Get("Factions/" + itemData.Faction.ToString(), false), true);
        float totalWidth = 0f;
        bool isEquipped = false;

        if (heroProfile == null)
        {
            // Without a hero both labels keep the same non-red colour; with one, each turns red
            // only on a faction mismatch with the hero's class or a hero level below the item's
            // requirement.
            equipmentFaction.Label.color = new UnityEngine.Color(252f / 255f, 195f / 255f, 4f / 255f);
            equipmentLevel.color = new UnityEngine.Color(252f / 255f, 195f / 255f, 4f / 255f);
        }
        else
        {
            var heroClass = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass);

            if (heroClass.Faction == itemData.Faction)
            {
                equipmentFaction.Label.color = new UnityEngine.Color(252f / 255f, 195f / 255f, 4f / 255f);
            }
            else
            {
                equipmentFaction.Label.color = UnityEngine.Color.red;
            }

            if (heroProfile.HeroLevel >= itemData.Template.Level)
            {
                equipmentLevel.color = new UnityEngine.Color(252f / 255f, 195f / 255f, 4f / 255f);
            }
            else
            {
                equipmentLevel.color = UnityEngine.Color.red;
            }
        }

        // Only Ring, Belt and Charm are handled; other types leave the columns, description and
        // box height as the previous call left them.
        switch (itemData.Template.Type)
        {
            case EquipmentDataManager.Type.Ring:
            case EquipmentDataManager.Type.Belt:
                // isEquipped ends true when the hero's slot is empty (EquID 0) or holds a
                // different item, and false when heroProfile is null or the shown item is the one
                // worn; it gates the comparison column.
                if (heroProfile != null)
                {
                    if (itemData.Template.Type == EquipmentDataManager.Type.Ring)
                    {
                        if (heroProfile.Ring.EquID == 0)
                        {
                            isEquipped = true;
                        }
                        else
                        {
                            if (itemData != BanditsSingleton<EquipmentDataManager>.Instance.FindItem(heroProfile.Ring.EquID))
                            {
                                isEquipped = true;
                            }
                        }
                    }
                    else if (itemData.Template.Type == EquipmentDataManager.Type.Belt)
                    {
                        if (heroProfile.Belt.EquID == 0)
                        {
                            isEquipped = true;
                        }
                        else
                        {
                            if (itemData != BanditsSingleton<EquipmentDataManager>.Instance.FindItem(heroProfile.Belt.EquID))
                            {
                                isEquipped = true;
                            }
                        }
                    }
                }
                equipmentStats.gameObject.SetActive(true);
                equipmentValues.gameObject.SetActive(true);
                spellDescription.gameObject.SetActive(false);

                string stats = string.Empty;
                // One localized line per modifier, keyed by modifier name under Other/, aligned
                // row for row with the value strings below.
                for (int i = 0; i < itemData.Template.Modifiers.Count; i++)
                {
                    stats += I2.Loc.ScriptLocalization.Get("Other/" + itemData.Template.Modifiers[i].Name.ToString(), false) + "\n";
                }
                equipmentStats.text = stats;
                equipmentStats.ForceMeshUpdate();
                // totalWidth sums the column widths and later centres descriptionRoot.
                totalWidth += equipmentStats.bounds.size.x;

                string values = string.Empty;
                for (int i = 0; i < itemData.Template.ValueStrings.Count; i++)
                {
                    values += itemData.Template.ValueStrings[i] + "\n";
                }
                equipmentValues.text = values;
                equipmentValues.ForceMeshUpdate();
                totalWidth += equipmentValues.bounds.size.x;

                // Provisionally shows one arrow per modifier; the comparison branch may reset each
                // arrow by its delta.
                for (int i = 0; i < arrowSprites.Count; i++)
                {
                    if (itemData.Template.Modifiers.Count > i)
                    {
                        arrowSprites[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        arrowSprites[i].gameObject.SetActive(false);
                    }
                }

                // Arrows sit 10 units right of the values column's right edge and deltas 6 beyond
                // them; e.g. values at x 20 with width 30 put arrows at 60 and deltas at 66.
                arrowRoot.transform.localPosition = new UnityEngine.Vector3(equipmentValues.transform.localPosition.x + equipmentValues.bounds.size.x + 10f, arrowRoot.transform.localPosition.y, arrowRoot.transform.localPosition.z);
                equipmentDeltas.transform.localPosition = new UnityEngine.Vector3(arrowRoot.transform.localPosition.x + 6f, equipmentDeltas.transform.localPosition.y, equipmentDeltas.transform.localPosition.z);
                UpdateHeightForLines(itemData.Template.Modifiers.Count);
                break;
            case EquipmentDataManager.Type.Charm:
                equipmentStats.gameObject.SetActive(false);
                equipmentValues.gameObject.SetActive(false);
                spellDescription.gameObject.SetActive(true);

                // The description wraps to the name width less 10 once the name is wider than 100,
                // else to 90; e.g. a 140-wide name gives 130.
                if (equipmentName.bounds.size.x > 100f)
                {
                    spellDescription.textContainer.width = equipmentName.bounds.size.x - 10f;
                }
                else
                {
                    spellDescription.textContainer.width = 90f;
                }

                spellDescription.text = itemData.LocalizedDescription;
                spellDescription.ForceMeshUpdate();
                // Height follows the wrapped line count, read after ForceMeshUpdate so it reflects
                // the new width.
                UpdateHeightForLines(spellDescription.textInfo.lineCount);
                break;
        }

        // Charms never set isEquipped, so they always take this branch.
        if (isEquipped == false)
        {
            arrowRoot.SetActive(false);
            equipmentDeltas.gameObject.SetActive(false);
        }
        else
        {
            switch (itemData.Template.Type)
            {
                case EquipmentDataManager.Type.Ring:
                case EquipmentDataManager.Type.Belt:
                    arrowRoot.SetActive(true);
                    equipmentDeltas.gameObject.SetActive(true);
                    // Reserves horizontal room for the arrow column.
                    totalWidth += 25f;

                    EquipmentDataManager.EquipmentItemData equipmentItem = null;

                    // The worn item is looked up only for a positive EquID; an empty slot leaves
                    // it null, and the deltas are then the shown item's raw values.
                    if (itemData.Template.Type == EquipmentDataManager.Type.Ring && heroProfile.Ring.EquID > 0)
                    {
                        equipmentItem = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(heroProfile.Ring.EquID);
                    }
                    else if (itemData.Template.Type == EquipmentDataManager.Type.Belt && heroProfile.Belt.EquID > 0)
                    {
                        equipmentItem = BanditsSingleton<EquipmentDataManager>.Instance.FindItem(heroProfile.Belt.EquID);
                    }

                    var deltas = new List<int>();
                    if (equipmentItem == null)
                    {
                        deltas.AddRange(itemData.Template.Values);
                    }
                    else
                    {
                        // Each modifier is searched for in the worn item's list, so differing
                        // orders still pair up; e.g. shown Attack 5 against worn Attack 3 gives
                        // +2, and a modifier the worn item lacks gives its full value.
                        for (int i = 0; i < itemData.Template.Modifiers.Count; i++)
                        {
                            var idx = equipmentItem.Template.Modifiers.IndexOf(itemData.Template.Modifiers[i]);
                            if (idx >= 0)
                            {
                                deltas.Add(itemData.Template.Values[i] - equipmentItem.Template.Values[idx]);
                            }
                            else
                            {
                                deltas.Add(itemData.Template.Values[i]);
                            }
                        }

                        var undeclaredStats = equipmentStats.text;
                        var undeclaredValues = equipmentValues.text;
                        // Modifiers only the worn item has are appended as rows with value 0 and a
                        // delta of minus the worn value, e.g. worn Defense 4 adds a row 0 with -4,
                        // keeping stats, values and deltas row-aligned.
                        for (int i = 0; i < equipmentItem.Template.Modifiers.Count; i++)
                        {
                            if (!itemData.Template.Modifiers.Contains(equipmentItem.Template.Modifiers[i]))
                            {
                                undeclaredStats += I2.Loc.ScriptLocalization.Get("Other/" + equipmentItem.Template.Modifiers[i].Name.ToString(), false) + "\n";
                                undeclaredValues +=  "0\n";
                                deltas.Add(-equipmentItem.Template.Values[i]);
                            }
                        }
                        equipmentStats.text = undeclaredStats;
                        equipmentValues.text = undeclaredValues;
                    }

                    string netDelta = string.Empty;
                    for (int i = 0; i < deltas.Count; i++)
                    {
                        // Each row is wrapped in one colour tag for a positive delta, another for
                        // a negative one and a third for zero.
                        if (deltas[i] > 0)
                        {
                            netDelta += "<#0E6C02FF>";
                        }
                        else if (deltas[i] < 0)
                        {
                            netDelta += "<#FF0000FF>";
                        }
                        else
                        {
                            netDelta += "<#651C1CFF>";
                        }
                        netDelta += deltas[i].ToString() + "</color>\n";
                    }

                    // Arrows are reset per delta: green sprite for a gain, red for a loss, hidden
                    // for zero or past the delta count.
                    for (int i = 0; i < arrowSprites.Count; i++)
                    {
                        if (deltas.Count > i)
                        {
                            arrowSprites[i].gameObject.SetActive(true);

                            if (deltas[i] > 0)
                            {
                                arrowSprites[i].SetSprite("arrowEquipGreen");
                            }
                            else if (deltas[i] < 0)
                            {
                                arrowSprites[i].SetSprite("arrowEquipRed");
                            }
                            else
                            {
                                arrowSprites[i].gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            arrowSprites[i].gameObject.SetActive(false);
                        }
                    }

                    equipmentDeltas.text = netDelta;
                    equipmentDeltas.ForceMeshUpdate();
                    totalWidth += equipmentDeltas.bounds.size.x;

                    // deltas can outnumber the item's modifiers through appended rows, so height
                    // follows it; e.g. 2 modifiers plus 1 appended gives 73 + 2 * 10 = 93.
                    UpdateHeightForLines(deltas.Count);
                    break;
            }

            // Shifts the columns left by half their combined width around x 32; e.g. totalWidth
            // 100 gives -18.
            var localDescriptionX = 32f - totalWidth * 0.5f;
            descriptionRoot.transform.SetLocalX(localDescriptionX);
        }

        // Width is the name width plus 12, at least 100, raised to an even number; e.g. a
        // 95.6-wide name gives 95 + 12 = 107, then 108.
        var boxWidth = UnityEngine.Mathf.Max((int)equipmentName.bounds.size.x + 12, 100);
        if (boxWidth % 2 == 1)
        {
            boxWidth++;
        }
        slicedBox.Width = boxWidth;

        // Counted only after every field is filled, to be matched by one later CloseTooltip.
        itemCounts++;
    }

    private void UpdateHeightForLines(int numberOfLines)
    {
        // 73 for a single line plus 10 per extra line; zero lines gives 63.
        slicedBox.Height = 73 + ((numberOfLines - 1) * 10);
    }
}
