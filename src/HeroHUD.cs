using UnityEngine;

/// <summary>
/// The bars over a hero in a duel: its ready bar, level and faction.
/// </summary>
public class HeroHUD : BanditsBehaviour
{
    public tk2dClippedSprite ReadyBar;
    public GameObject ReadyBarRoot;
    public TMPro.TextMeshPro Level;
    public tk2dSprite Faction;

    public float Ready { get; private set; }

    public void SetData(HeroProfile heroProfile, TeamPosition position)
    {
        if (Level != null)
        {
            Level.text = heroProfile.HeroLevel.ToString();
        }

        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(heroProfile.HeroClass);
        if (Faction != null && classData != null)
        {
            Faction.SetSprite(BanditsSingleton<CharacterDataManager>.Instance.FactionIcon(classData.Faction));
        }

        transform.localScale = new Vector3(position == TeamPosition.Main ? 1f : -1f, 1f, 1f);
    }

    public void SetReady(float ready)
    {
        Ready = Mathf.Clamp01(ready);

        if (ReadyBar != null)
        {
            ReadyBar.clipTopRight = new Vector2(Ready, 1f);
        }
    }

    public void ToggleReadyBar(bool toggle)
    {
        if (ReadyBarRoot != null)
        {
            ReadyBarRoot.SetActive(toggle);
        }
    }
}
