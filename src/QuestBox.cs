using UnityEngine;

/// <summary>
/// A quest in the quest log: its name, progress and reward; the claim button pays the reward of a completed quest.
/// </summary>
public class QuestBox : BanditsBehaviour
{
    #region Public Delegates
    public delegate void QuestBoxDelegate(QuestBox questBox);
    #endregion

    #region Public Events
    public event QuestBoxDelegate OnQuestClaimed;
    #endregion

    #region Public Members
    public TMPro.TextMeshPro Name;
    public TMPro.TextMeshPro Description;
    public TMPro.TextMeshPro Progress;
    public BaseButton ClaimButton;
    #endregion

    #region Public Properties
    public QuestDataManager.QuestData Quest { get; private set; }

    public bool IsComplete
    {
        get
        {
            QuestProfile profile = BanditsSingleton<PlayerManager>.Instance.FindQuestProfile(Quest.ID);

            return profile.Progress >= Quest.Completion;
        }
    }
    #endregion

    #region Public Methods
    public void SetData(QuestDataManager.QuestData quest)
    {
        Quest = quest;

        if (Name != null)
        {
            Name.text = quest.LocalizedName;
        }
        if (Description != null)
        {
            Description.text = quest.LocalizedDescription;
        }
        if (Progress != null)
        {
            Progress.text = Mathf.Min(BanditsSingleton<PlayerManager>.Instance.FindQuestProfile(quest.ID).Progress, quest.Completion) + "/" + quest.Completion;
        }
        if (ClaimButton != null)
        {
            ClaimButton.Enabled = IsComplete;
        }
    }

    /// <summary>
    /// Claims the quest: its reward is delivered and the quest is done.
    /// </summary>
    public void HandleClaimClick()
    {
        if (Quest == null || !IsComplete || BanditsSingleton<PlayerManager>.Instance.IsQuestClaimed(Quest.ID))
        {
            return;
        }

        PlayerManager.TransactionRecord record = new PlayerManager.TransactionRecord("Quest Reward", "Quest Log", PlayerManager.TransactionRecord.AcquireType.Earned, true);
        if (Quest.RewardData != null)
        {
            Quest.RewardData.DeliverReward(record, "Quest Log");
        }

        BanditsSingleton<PlayerManager>.Instance.ClaimQuest(Quest.ID);
        BanditsSingleton<PlayerManager>.Instance.Save();

        if (OnQuestClaimed != null)
        {
            OnQuestClaimed(this);
        }
    }
    #endregion
}
