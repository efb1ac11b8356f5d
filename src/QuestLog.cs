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
        BanditsSingleton<GameManager>.Instance.AddBackButtonCallback(this, BanditsSingleton<TownUIManager>.Instance.CloseCurrentMenu);
        Refresh();
    }

    public void CloseMenu()
    {
        IsOpen = false;
        gameObject.SetActive(false);
        BanditsSingleton<GameManager>.Instance.RemoveBackButtonCallback(this);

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

        foreach (QuestBox box in transform.ShowCopies(questBoxes, BoxTemplate, quests.Count, new Vector3(0f, -BoxSpacing, 0f)))
        {
            box.OnQuestClaimed += HandleQuestClaimed;
        }
        for (int i = 0; i < quests.Count && i < questBoxes.Count; i++)
        {
            questBoxes[i].SetData(quests[i]);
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
