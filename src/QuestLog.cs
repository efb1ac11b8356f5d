using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The quest log menu: the quest log is refreshed as it opens (quests activate, track and complete by the
/// town's level, their prerequisites and progress), and each active quest shows in a QuestBox.
/// </summary>
public class QuestLog : BanditsBehaviour
{
    #region Public Members
    public QuestBox BoxTemplate;
    public float BoxSpacing = 60f;
    #endregion

    #region Private Members
    private readonly List<QuestBox> questBoxes = new List<QuestBox>();
    #endregion

    #region Public Properties
    public List<QuestBox> QuestBoxes
    {
        get { return questBoxes; }
    }

    public bool IsOpen { get; private set; }
    #endregion

    #region Public Methods
    public void OpenMenu()
    {
        IsOpen = true;
        gameObject.SetActive(true);
        Refresh();
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);

        foreach (QuestProfile quest in BanditsSingleton<PlayerManager>.Instance.ProfileData.QuestLogs.Where(x => x.IsNew))
        {
            quest.IsNew = false;
        }
        BanditsSingleton<PlayerManager>.Instance.Save();
    }

    /// <summary>
    /// Refreshes the quest log and shows the active quests.
    /// </summary>
    public void Refresh()
    {
        BanditsSingleton<QuestDataManager>.Instance.RefreshQuestLog();

        List<QuestDataManager.QuestData> quests = BanditsSingleton<QuestDataManager>.Instance.GameQuests
            .Where(x => BanditsSingleton<PlayerManager>.Instance.IsQuestActive(x.ID) && !BanditsSingleton<PlayerManager>.Instance.IsQuestClaimed(x.ID))
            .ToList();

        while (questBoxes.Count < quests.Count && BoxTemplate != null)
        {
            QuestBox box = Instantiate(BoxTemplate);
            box.transform.SetParent(transform, false);
            box.transform.localPosition = BoxTemplate.transform.localPosition - new Vector3(0f, questBoxes.Count * BoxSpacing, 0f);
            box.OnQuestClaimed += HandleQuestClaimed;
            questBoxes.Add(box);
        }

        for (int i = 0; i < questBoxes.Count; i++)
        {
            bool used = i < quests.Count;
            questBoxes[i].gameObject.SetActive(used);
            if (used)
            {
                questBoxes[i].SetData(quests[i]);
            }
        }

        if (BoxTemplate != null)
        {
            BoxTemplate.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Private Methods
    private void HandleQuestClaimed(QuestBox questBox)
    {
        Refresh();
    }
    #endregion
}
