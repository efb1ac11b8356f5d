/*
 * Sets itemName from the visible event chapter's item, or to null when no chapter is visible,
 * before calling the base Start, so the name is in place when that start runs.
 */
using UnityEngine;

public class EventItemText : ItemText
{
    protected override void Start()
    {
        EventDataManager.ChapterData visibleChapter = BanditsSingleton<EventDataManager>.Instance.VisibleChapter;
        if (visibleChapter == null)
        {
            itemName = null;
        }
        else
        {
            itemName = visibleChapter.ItemData.Name;
        }

        base.Start();
    }
}
