/*
 * Keeps a row of team slot items in step with the player's attacker list and turns drags between
 * slots, or off the row, into assign, swap and remove calls on PlayerManager. Awake hooks every
 * slot's drag events, and a finished drag is resolved from the dragged item's Collision. While a
 * region is in progress, a change waits behind ResetProgressPopup, with the pending items held in
 * CurrentHeroItemToSet and swapHeroToSet until the popup answers. Each completed change raises
 * OnTeamChange and ends in RefreshData, which rebuilds every slot by index from
 * ProfileData.Attackers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamPage : BanditsBehaviour
{
    public delegate void TeamPanelDelegate();
    /// <summary>
    /// Raised after the attacker list changes, and also when the reset popup is declined in the
    /// SetTeam path, even though nothing changed then.
    /// </summary>
    public event TeamPanelDelegate OnTeamChange;
    /// <summary>
    /// Forwarded from any slot's drag start, after the other slots are disabled outside Overview
    /// state.
    /// </summary>
    public event DragItem.DragItemDelegate OnHeroDragStart;
    public event DragItem.DragItemDelegate OnHeroDragStop;

    public HeroDataPanel HeroDataPanel;
    /// <summary>
    /// Slots in team order: index i shows ProfileData.Attackers[i] in RefreshData and is the
    /// position passed to AssignAttacker.
    /// </summary>
    public List<HeroDragItem> teamItems;

    /// <summary>
    /// Item whose assign, removal or swap is waiting on the ResetProgressPopup answer; each reset
    /// handler clears it when done.
    /// </summary>
    HeroDragItem CurrentHeroItemToSet;
    /// <summary>
    /// Second slot of a pending swap, paired with CurrentHeroItemToSet and cleared with it.
    /// </summary>
    HeroDragItem swapHeroToSet;
    /// <summary>
    /// Target slot found by SetTeam and read later by _SetTeam, possibly after the popup; -1 is
    /// passed on to AssignAttacker when the item was not being dragged.
    /// </summary>
    int CurrentTeamIndex = -1;

    /// <summary>
    /// Optional extra filter; when null, every non-null profile passes MatchDisplayFilter.
    /// </summary>
    public Filter OverrideFilter { get; set; }

    public List<HeroProfile> TeamProfiles
    {
        get
        {
            // Uses the same occupied-slot test as RefreshData: non-null, a class name, and a tier
            // other than None; FindAll returns a new list.
            return BanditsSingleton<PlayerManager>.Instance.
                AttackTeam.FindAll(x => x != null &&
                                   !string.IsNullOrEmpty(x.HeroClass) &&
                                   x.HeroTier != CharacterDataManager.Tier.None);
        }
    }

    // Use this for initialization
    void Awake()
    {
        // OnDestroy walks the same list to unsubscribe, so slots added to teamItems after Awake
        // are never hooked.
        foreach (HeroDragItem item in teamItems)
        {
            item.OnDragStart += HandleOnDragStart;
            item.OnDragStop += HandleOnDragStop;
        }
    }

    void OnDestroy()
    {
        foreach (HeroDragItem item in teamItems)
        {
            item.OnDragStart -= HandleOnDragStart;
            item.OnDragStop -= HandleOnDragStop;
        }
    }

    /// <summary>
    /// EnableDrag with a null exception turns dragging and colliders on for every slot and
    /// refreshes; the drop handler is then run on the first active slot, which, when that slot is
    /// not flagged as dragging, only saves, forwards OnHeroDragStop and refreshes again.
    /// </summary>
    public void OpenMenu()
    {
        EnableDrag(null, true);

        HeroDragItem item = teamItems.Find(x => x.gameObject.activeSelf);
        if (item != null)
        {
            HandleOnDragStop(item);
        }
    }
    
    /// <summary>
    /// Assumes Attackers has at least as many entries as teamItems, since slot i reads entry i
    /// directly.
    /// </summary>
    public void RefreshData()
    {
        for (int i = 0; i < teamItems.Count; i++)
        {
            HeroDragItem teamItem = teamItems[i];
            HeroProfile heroProfile = BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers[i];

            if (heroProfile != null &&
                !string.IsNullOrEmpty(heroProfile.HeroClass) &&
                heroProfile.HeroTier != CharacterDataManager.Tier.None)
            {
                // Data is rebuilt only when the slot holds a different profile reference; the same
                // profile just refreshes its state.
                if (teamItem.Profile != heroProfile)
                {
                    teamItem.SetData(new HeroDragItem.HeroMetaData(heroProfile));
                }
                else
                {
                    teamItem.RefreshState();
                }
                // Selected only when this slot holds the panel's selected profile and the panel is
                // not in Mount state.
                teamItem.ToggleSelection(HeroDataPanel.currentSelection != null &&
                                         teamItem.Profile == HeroDataPanel.currentSelection.Profile &&
                                         HeroDataPanel.currentState != HeroDataPanel.State.Mount);
                SetItemEnable(teamItem);
                // Visibility follows VisibleToggle, which SetTeam clears while the reset popup is
                // open, so the slot stays hidden until the handler restores it.
                teamItem.gameObject.SetActive(teamItem.HeroData.VisibleToggle);
            }
            else
            {
                // Empty or incomplete entries get blank data and a hidden slot.
                teamItem.SetData(new HeroDragItem.HeroMetaData());
                teamItem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// In Boost or Fusion state the slot holding the panel's selection is disabled; every other
    /// slot is enabled only if it passes MatchDisplayFilter and HeroData.IsEnable is set. Example:
    /// with OverrideFilter null and IsEnable true, a slot is enabled unless it is that Boost or
    /// Fusion selection.
    /// </summary>
    void SetItemEnable(HeroDragItem item)
    {
        if ((HeroDataPanel.currentState == HeroDataPanel.State.Boost ||
            HeroDataPanel.currentState == HeroDataPanel.State.Fusion) &&
            HeroDataPanel.currentSelection != null &&
            HeroDataPanel.currentSelection.Profile == item.Profile)
        {
            item.SetEnabled(false);
        }
        else
        {
            item.SetEnabled(MatchDisplayFilter(item.Profile) &&
                            item.HeroData.IsEnable);
        }
    }

    /// <summary>
    /// Places heroItem in the slot it was dropped on. A dragged item targets the slot whose item or
    /// Sibling is its Collision, so dropping on the sibling of teamItems[2] gives index 2; a drag
    /// that hits no slot only refreshes. An item that is not dragging goes straight to assignment
    /// with index -1.
    /// </summary>
    public void SetTeam(HeroDragItem heroItem)
    {
        int teamIndex = -1;
        bool refreshData = false;
        if (heroItem.HeroData.IsDragging)
        {
            teamIndex = teamItems.FindIndex(x => x == heroItem.Collision || x.Sibling == heroItem.Collision);

            if (teamIndex >= 0)
            {
                refreshData = true;
            }
        }
        else
        {
            refreshData = true;
        }
        CurrentTeamIndex = teamIndex;

        if (refreshData)
        {
            // With a region in progress, the change waits on ResetProgressPopup: the item is
            // hidden via VisibleToggle and CurrentTeamIndex is already stored, so the handler can
            // finish the assignment later.
            if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
            {
                CurrentHeroItemToSet = heroItem;
                CurrentHeroItemToSet.HeroData.VisibleToggle = false;

                BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressResetSetTeam;
                BanditsSingleton<ResetProgressPopup>.Instance.SetData(true);
                BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
            }
            else
            {
                _SetTeam(heroItem);
            }
        }
        else
        {
            RefreshData();
        }
    }

    void HandleProgressResetSetTeam(bool didReset)
    {
        // Unsubscribes first so later uses of the shared popup do not call back here; visibility
        // is restored whether or not the reset was accepted.
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressResetSetTeam;
        CurrentHeroItemToSet.HeroData.VisibleToggle = true;
        if (didReset)
        {
            _SetTeam(CurrentHeroItemToSet);
        }
        else
        {
            if (OnTeamChange != null)
            {
                OnTeamChange();
            }
        }
        CurrentHeroItemToSet = null;
    }

    void _SetTeam(HeroDragItem heroItem)
    {
        // Taking the profile off the team first means a hero already on the team is moved rather
        // than assigned from scratch.
        if (BanditsSingleton<PlayerManager>.Instance.IsAttacker(heroItem.Profile))
        {
            BanditsSingleton<PlayerManager>.Instance.RemoveAttacker(heroItem.Profile);
        }
        BanditsSingleton<PlayerManager>.Instance.AssignAttacker(heroItem.Profile, CurrentTeamIndex);
        BanditsSingleton<PlayerManager>.Instance.Save();

        if (OnTeamChange != null)
        {
            OnTeamChange();
        }
        RefreshData();
    }
    
    /// <summary>
    /// Resolves a finished drag by its Collision: landing on its own Sibling does nothing, no
    /// collision in Overview state tries a removal, and anything else looks for another slot to
    /// swap with. Every branch then saves, forwards OnHeroDragStop and refreshes, including when a
    /// popup was opened and the real change is still pending.
    /// </summary>
    void HandleOnDragStop(DragItem dragItem)
    {
        // Cast with as, so the handler relies on every slot being a HeroDragItem.
        HeroDragItem heroItem = dragItem as HeroDragItem;

        if (heroItem.HeroData.IsDragging)
        {
            if (heroItem.Collision == heroItem.Sibling)
            {
                // no-op
            }
            else if (heroItem.Collision == null &&
                     HeroDataPanel.currentState == HeroDataPanel.State.Overview)
            {
                // Is there space to remove hero from team
                if (BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count < BanditsUtils.HeroCapacity)
                {
                    // Removal happens only when the roster has room below HeroCapacity; otherwise
                    // HeroCapacityPopup opens and the team is unchanged.
                    if (BanditsSingleton<PlayerManager>.Instance.IsAttacker(heroItem.Profile))
                    {
                        if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
                        {
                            CurrentHeroItemToSet = heroItem;
                            BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressResetRemoveTeam;
                            BanditsSingleton<ResetProgressPopup>.Instance.SetData(true);
                            BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
                        }
                        else
                        {
                            RemoveFromTeam(heroItem);
                        }
                    }
                }
                else
                {
                    BanditsSingleton<HeroCapacityPopup>.Instance.OpenPopup();
                }
            }
            else
            {
                // swapIndex is the dragged item's own slot. Example: dragging slot 0 onto slot 3
                // matches at i = 3 with swapIndex 0, so slot 3's hero goes to 0 and the dragged
                // hero to 3; an item outside teamItems gives -1 and nothing happens.
                for (int i = 0; i < teamItems.Count; i++)
                {
                    HeroDragItem teamItem = teamItems[i];
                    if (heroItem != teamItem)
                    {
                        if (heroItem.Collision == teamItem ||
                            heroItem.Collision == teamItem.Sibling)
                        {
                            int swapIndex = teamItems.IndexOf(heroItem);
                            if (swapIndex >= 0)
                            {
                                if (BanditsSingleton<PlayerManager>.Instance.IsRegionInProgress())
                                {
                                    CurrentHeroItemToSet = heroItem;
                                    swapHeroToSet = teamItem;

                                    BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset += HandleProgressResetSwapTeam;
                                    BanditsSingleton<ResetProgressPopup>.Instance.SetData(true);
                                    BanditsSingleton<ResetProgressPopup>.Instance.OpenPopup();
                                }
                                else
                                {
                                    // remove both heroes
                                    if (teamItem.Profile != null)
                                    {
                                        // Both are removed before either is reassigned, so neither
                                        // AssignAttacker call meets the other hero still in its
                                        // old position.
                                        BanditsSingleton<PlayerManager>.Instance.RemoveAttacker(teamItem.Profile);
                                    }
                                    if (heroItem.Profile != null)
                                    {
                                        BanditsSingleton<PlayerManager>.Instance.RemoveAttacker(heroItem.Profile);
                                    }

                                    // assign to swapped positions
                                    if (teamItem.Profile != null)
                                    {
                                        BanditsSingleton<PlayerManager>.Instance.AssignAttacker(teamItem.Profile, swapIndex);
                                    }
                                    if (heroItem.Profile != null)
                                    {
                                        BanditsSingleton<PlayerManager>.Instance.AssignAttacker(heroItem.Profile, i);
                                    }

                                    if (OnTeamChange != null)
                                    {
                                        OnTeamChange();
                                    }
                                    // Stops at the first matching slot once the swap is done.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        BanditsSingleton<PlayerManager>.Instance.Save();

        if (OnHeroDragStop != null)
        {
            OnHeroDragStop(dragItem);
        }
        RefreshData();
    }

    void HandleProgressResetSwapTeam(bool didReset)
    {
        // Slot indices are read again from teamItems when the popup answers. Declining changes
        // nothing here; the slots were already refreshed when the drag ended.
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressResetSwapTeam;
        if (didReset)
        {
            int heroIndex = teamItems.IndexOf(CurrentHeroItemToSet);
            // remove both heroes
            if (swapHeroToSet.Profile != null)
            {
                BanditsSingleton<PlayerManager>.Instance.RemoveAttacker(swapHeroToSet.Profile);
            }
            if (CurrentHeroItemToSet.Profile != null)
            {
                BanditsSingleton<PlayerManager>.Instance.RemoveAttacker(CurrentHeroItemToSet.Profile);
            }
            // assign to swapped positions
            if (swapHeroToSet.Profile != null)
            {
                BanditsSingleton<PlayerManager>.Instance.AssignAttacker(swapHeroToSet.Profile,
                                                                        teamItems.IndexOf(CurrentHeroItemToSet));
            }
            if (CurrentHeroItemToSet.Profile != null)
            {
                BanditsSingleton<PlayerManager>.Instance.AssignAttacker(CurrentHeroItemToSet.Profile,
                                                                        teamItems.IndexOf(swapHeroToSet));
            }

            if (OnTeamChange != null)
            {
                OnTeamChange();
            }

            RefreshData();
        }
        swapHeroToSet = null;
        CurrentHeroItemToSet = null;
    }

    void HandleProgressResetRemoveTeam(bool didReset)
    {
        // Declining leaves the team as it was; either way the pending item is cleared.
        BanditsSingleton<ResetProgressPopup>.Instance.OnProgressReset -= HandleProgressResetRemoveTeam;
        if (didReset)
        {
            RemoveFromTeam(CurrentHeroItemToSet);
            RefreshData();
        }
        CurrentHeroItemToSet = null;
    }

    /// <summary>
    /// Removes, saves and notifies; callers do the RefreshData afterwards.
    /// </summary>
    void RemoveFromTeam(HeroDragItem heroItem)
    {
        BanditsSingleton<PlayerManager>.Instance.RemoveAttacker(heroItem.Profile);
        BanditsSingleton<PlayerManager>.Instance.Save();

        if (OnTeamChange != null)
        {
            OnTeamChange();
        }
    }

    void HandleOnDragStart(DragItem dragItem)
    {
        // Outside Overview, every other slot is disabled while one is dragged; the dragged item
        // itself is left alone.
        if (HeroDataPanel.currentState != HeroDataPanel.State.Overview)
        {
            EnableCurrentPage(dragItem, false);
        }

        if (OnHeroDragStart != null)
        {
            OnHeroDragStart(dragItem);
        }
    }

    /// <summary>
    /// Enabling reapplies the SetItemEnable rules rather than enabling outright, so filtered slots
    /// and the Boost or Fusion selection stay disabled; the cast assumes every slot is a
    /// HeroDragItem.
    /// </summary>
    public void EnableCurrentPage(DragItem exceptItem, bool enable)
    {
		foreach(var item in teamItems)   
		{
			if (item != exceptItem)
			{
				if (enable)
				{
					SetItemEnable((HeroDragItem)item);
				}
				else
				{
					item.SetEnabled(false);
				}
			}
        }
    }

    /// <summary>
    /// toggleCollider false changes only dragging and leaves Collidable as it was; the method
    /// always ends with a full RefreshData.
    /// </summary>
    public void EnableDrag(DragItem exceptItem, bool enable, bool toggleCollider = true)
    {
        foreach (HeroDragItem item in teamItems)
        {
            if (item != exceptItem)
            {
                item.ToggleAllowDrag(enable);
                if (toggleCollider)
                {
                    item.Collidable = enable;
                }
            }
        }

        RefreshData();
    }

    bool MatchDisplayFilter(HeroProfile profile)
    {
        // A null profile, as in an empty slot, never matches, so SetItemEnable leaves such slots
        // disabled.
        if (profile == null)
        {
            return false;
        }

        if (OverrideFilter == null || OverrideFilter.MatchDisplayFilter(profile))
        {
            return true;
        }
        
        return false;
    }
}
