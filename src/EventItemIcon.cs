/*
 * Puts the medium icon of the visible event chapter's item on this object's tk2dSprite, and leaves
 * the sprite unchanged when no chapter is visible.
 */
using UnityEngine;

public class EventItemIcon : BanditsBehaviour
{
    private tk2dSprite icon;

    private void Awake()
    {
        // The sprite is fetched in Awake so it is set before Start uses it.
        AssignComponents();
    }

    private void Start()
    {
        EventDataManager.ChapterData visibleChapter = BanditsSingleton<EventDataManager>.Instance.VisibleChapter;

        if (visibleChapter == null)
            return;
        
        visibleChapter.ItemData.SetIcon(icon, BanditsUtils.IconType.Medium);
    }

    private void AssignComponents()
    {
        if (icon == null)
        {
            icon = GetComponent<tk2dSprite>();
        }
    }
}
