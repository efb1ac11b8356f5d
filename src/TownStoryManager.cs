/*
 * Tutorial support for the town scene. Setup methods grant whatever a tutorial step needs
 * (resources, heroes, a ring, an inbox reward or a mount), save the player, and remember the
 * chosen profiles in private fields. The matching Get...Item methods later find those remembered
 * profiles among the live drag items of the hero, team, equipment, inbox and mount panels. The
 * JumpTo methods refresh the selection panel onto them. Because the Get and JumpTo methods read
 * what the Setup methods stored, the Setup call has to run first. Highlight methods point the
 * screen highlight at a button and attach a one-shot handler. That handler removes the highlight
 * and raises the matching public event once the player acts.
 */
using UnityEngine;
using System.Collections.Generic;

public class TownStoryManager : BanditsSceneSingleton<TownStoryManager>
{
	public delegate void TownStoryManagerDelegate();
	/// <summary>
	/// Each event is raised at most once per matching Highlight call, because its handler
	/// unsubscribes itself before raising it.
	/// </summary>
	public event TownStoryManagerDelegate OnEmeraldPurchaseClick;
	public event TownStoryManagerDelegate OnRubyPurchaseClick;
	public event TownStoryManagerDelegate OnClaimQuestClick;

	public HeroesPage HeroesPage;
    public QuestLog QuestLog;

    /// <summary>
    /// Button hooked by the most recent Highlight...Purchase call. The success handlers unsubscribe
    /// through this field, so it has to still hold the hooked button when they run.
    /// </summary>
    private ResourcesSpendButton spendButton;

    /// <summary>
    /// Profiles that Setup methods choose or create and that Get and JumpTo methods read back. They
    /// stay null until their Setup method has run.
    /// </summary>
    private HeroProfile BoosteeProfile;
	private HeroProfile BoosterProfile;
	private HeroProfile PromoteeProfile;
	private HeroProfile PromoterProfile;
	private HeroProfile EquipHeroProfile;
	private HeroProfile EssenceHeroProfile;
	private EquipmentProfile EquipmentProfile;
	private InboxProfile InboxProfile;
	/// <summary>
	/// Stored by SetupMountTutorial and compared by reference in GetMountItem.
	/// </summary>
	private MountDataManager.MountData MountData;

	/// <summary>
	/// Sets every hero item inactive except those whose product name equals itemName exactly
	/// (ordinal, case-sensitive), then SetData redraws the page so the flags take effect. If
	/// nothing matches, every item ends inactive.
	/// </summary>
	public void DisableAllHeroItemButOne(string itemName)
	{
		for (int i = 0; i < HeroesPage.HeroItems.Count; ++i)
		{
            HeroItem heroItem = HeroesPage.HeroItems[i];
            if (heroItem.Product.Name.Equals(itemName))
            {
                heroItem.Active = true;
            }
            else
            {
                heroItem.Active = false;
            }
		}
        HeroesPage.SetData();
	}

    /// <summary>
    /// Hooks and highlights each item that sells the emerald item at a price of exactly 1. Because
    /// spendButton is reassigned on every match, it ends up holding the last one.
    /// </summary>
    public void HighlightEmeraldPurchase()
    {
        for (int i = 0; i < HeroesPage.HeroItems.Count; ++i)
        {
            HeroItem heroItem = HeroesPage.HeroItems[i];
            // ItemData is checked for null first, because products without item data have no ID to
            // compare.
            if (heroItem.Product.ItemData != null && heroItem.Product.ItemData.ID == BanditsSingleton<ItemDataManager>.Instance.EmeraldID && heroItem.Product.Price == 1)
            {
                spendButton = heroItem.Button;
                spendButton.OnClickSuccess += HandleEmeraldClickSuccess;
                BanditsSingleton<ScreenHighlight>.Instance.Highlight(spendButton.gameObject);
            }
        }
    }

    /// <summary>
    /// Same scan as HighlightEmeraldPurchase, but for the ruby item ID and HandleRubyClickSuccess.
    /// </summary>
    public void HighlightRubyPurchase()
    {
        for (int i = 0; i < HeroesPage.HeroItems.Count; ++i)
        {
            HeroItem heroItem = HeroesPage.HeroItems[i];
            if (heroItem.Product.ItemData != null && heroItem.Product.ItemData.ID == BanditsSingleton<ItemDataManager>.Instance.RubyID && heroItem.Product.Price == 1)
            {
                spendButton = heroItem.Button;
                spendButton.OnClickSuccess += HandleRubyClickSuccess;
                BanditsSingleton<ScreenHighlight>.Instance.Highlight(spendButton.gameObject);
            }
        }
    }

    /// <summary>
    /// Unsubscribes before raising the event, so another successful click on the same button does
    /// not raise it again. The transaction record is ignored.
    /// </summary>
    private void HandleEmeraldClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        spendButton.OnClickSuccess -= HandleEmeraldClickSuccess;
        BanditsSingleton<ScreenHighlight>.Instance.RemoveHighlight();
        if (OnEmeraldPurchaseClick != null)
        {
            OnEmeraldPurchaseClick();
        }
    }

    private void HandleRubyClickSuccess(PlayerManager.TransactionRecord transactionRecord)
    {
        spendButton.OnClickSuccess -= HandleRubyClickSuccess;
        BanditsSingleton<ScreenHighlight>.Instance.RemoveHighlight();
        if (OnRubyPurchaseClick != null)
        {
            OnRubyPurchaseClick();
        }
    }

    public void HighlightQuestClaimButton(int questIndex)
    {
        // The handler is attached to the quest box itself, and HandleQuestClaimed detaches from
        // whichever box reports the claim.
        QuestLog.QuestBoxes[questIndex].OnQuestClaimed += HandleQuestClaimed;
        BanditsSingleton<ScreenHighlight>.Instance.Highlight(QuestLog.QuestBoxes[questIndex].ClaimButton.gameObject, true, Vector2.zero, false, false, Vector2.one, Vector2.zero, Vector2.zero, true);
    }
    
    private void HandleQuestClaimed(QuestBox questBox)
    {
        questBox.OnQuestClaimed -= HandleQuestClaimed;
        BanditsSingleton<ScreenHighlight>.Instance.RemoveHighlight();
        if (OnClaimQuestClick != null)
        {
            OnClaimQuestClick();
        }
    }

	/// <summary>
	/// Looks up a roster item by position. An index at or beyond the count returns null instead of
	/// throwing.
	/// </summary>
	public DragItem GetRosterItem(int index)
	{
		if (index < BanditsSingleton<Heroes>.Instance.SelectionPanel.heroSelectionItems.Count)
		{
			return BanditsSingleton<Heroes>.Instance.SelectionPanel.heroSelectionItems[index];
		}
		return null;
	}
	
	/// <summary>
	/// Same positional lookup as GetRosterItem, but over the team page items.
	/// </summary>
	public DragItem GetTeamItem(int index)
	{
		if (index < BanditsSingleton<Heroes>.Instance.TeamPage.teamItems.Count)
		{
			return BanditsSingleton<Heroes>.Instance.TeamPage.teamItems[index];
		}
		return null;
	}

	/// <summary>
	/// Searches the roster selection items first, then the team items, comparing profiles with ==.
	/// Only active and enabled items count, so a hero not currently shown is not returned and the
	/// method gives null.
	/// </summary>
	private DragItem GetItem(HeroProfile profile)
	{
		int rosterCount = BanditsSingleton<Heroes>.Instance.SelectionPanel.heroSelectionItems.Count;
		for (int i = 0; i < rosterCount; ++i)
		{
			if (BanditsSingleton<Heroes>.Instance.SelectionPanel.heroSelectionItems[i].isActiveAndEnabled &&
			    BanditsSingleton<Heroes>.Instance.SelectionPanel.heroSelectionItems[i].Profile == profile)
			{
				return BanditsSingleton<Heroes>.Instance.SelectionPanel.heroSelectionItems[i];
			}
		}
		int teamCount = BanditsSingleton<Heroes>.Instance.TeamPage.teamItems.Count;
		for (int i = 0; i < teamCount; ++i)
		{
			if (BanditsSingleton<Heroes>.Instance.TeamPage.teamItems[i].isActiveAndEnabled &&
			    BanditsSingleton<Heroes>.Instance.TeamPage.teamItems[i].HeroData.Profile == profile)
			{
				return BanditsSingleton<Heroes>.Instance.TeamPage.teamItems[i];
			}
		}
		return null;
	}

	public DragItem GetBoosteeItem()
	{
		return GetItem(BoosteeProfile);
	}

	public DragItem GetBoosterItem()
	{
		return GetItem(BoosterProfile);
	}

	/// <summary>
	/// Unlike the profile-based overload, this reads the boost page's booster list by position and
	/// returns that entry's selectItem.
	/// </summary>
	public DragItem GetBoosterItem(int index)
	{
		if (index < BanditsSingleton<Heroes>.Instance.DataPanel.boostPage.BoosterItems.Count)
		{
			return BanditsSingleton<Heroes>.Instance.DataPanel.boostPage.BoosterItems[index].selectItem;
		}
		return null;
	}

	/// <summary>
	/// Does nothing until SetupBoostTutorial has stored a booster profile.
	/// </summary>
	public void JumpToBoosterPage()
	{
		if (BoosterProfile != null)
		{
			BanditsSingleton<Heroes>.Instance.SelectionPanel.RefreshHeroes(BoosterProfile);
		}
	}

	public void JumpToBoosteePage()
	{
		if (BoosteeProfile != null)
		{
			BanditsSingleton<Heroes>.Instance.SelectionPanel.RefreshHeroes(BoosteeProfile);
		}
	}

	/// <summary>
	/// Runs only while the roster is below BanditsUtils.HeroCapacity, because it adds a hero.
	/// Otherwise it returns false and changes nothing, including the tutorial flag.
	/// </summary>
	public bool SetupBoostTutorial()
	{
		if (BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count < BanditsUtils.HeroCapacity)
		{
			BanditsSingleton<GameManager>.Instance.SacrificeTutorialActive = true;
			
			int currentCopper = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.CopperID);
			
			// The essence gained by sacrificing a hero is evaluated at the player's town level,
			// and that gain is passed into the copper cost equation.
			EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceFromHero");
			parser.SetParam("level", BanditsSingleton<PlayerManager>.Instance.TownLevel);
			int gain = (int)parser.Evaluate();
			
			EquationParser costParser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceCost");
			costParser.SetParam("gain", gain);
			int cost = (int)costParser.Evaluate();
			// Tops copper up to exactly the cost. For example, with a cost of 500 and 320 copper
			// held, 180 is added. Any amount over capacity goes to the inbox.
			if (currentCopper < cost)
			{
				int amount = cost - currentCopper;
				
				PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(true);
				transactionRecord.SetData("Sacrifice Tutorial", "Lab", PlayerManager.TransactionRecord.AcquireType.Earned);
				
				BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.CopperID, amount, transactionRecord, "Sacrifice Tutorial", OverflowType.Inbox);
			}
			
			PlayerManager.TransactionRecord v = new PlayerManager.TransactionRecord(true);
			v.SetData("Sacrifice Tutorial", "Lab", PlayerManager.TransactionRecord.AcquireType.Earned);
			// The added hero becomes the booster, so GetBoosterItem and JumpToBoosterPage can find
			// it. Save persists both the copper and the hero.
			BoosterProfile = BanditsSingleton<PlayerManager>.Instance.AddHero("Orderly", CharacterDataManager.Tier.Novice, v, "Sacrifice Tutorial");
			
			BanditsSingleton<PlayerManager>.Instance.Save();
			return true;
		}
		return false;
	}

	public DragItem GetPromoteeItem()
	{
		return GetItem(PromoteeProfile);
	}
	
	public DragItem GetPromoterItem()
	{
		return GetItem(PromoterProfile);
	}
	
	public void JumpToPromoterPage()
	{
		if (PromoterProfile != null)
		{
			BanditsSingleton<Heroes>.Instance.SelectionPanel.RefreshHeroes(PromoterProfile);
		}
	}
	
	public void JumpToPromoteePage()
	{
		if (PromoteeProfile != null)
		{
			BanditsSingleton<Heroes>.Instance.SelectionPanel.RefreshHeroes(PromoteeProfile);
		}
	}
	
	/// <summary>
	/// Makes sure there is enough essence for a first promotion, then picks a promotee and a
	/// promoter. Attackers are searched before Roster, and heroes are created only when neither
	/// list has a fit.
	/// </summary>
	public void SetupPromotionTutorial()
	{
		int currentEssence = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.EssenceID);
		
		EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToPromote0");
		int cost = (int)parser.Evaluate();
		// Adds only the shortfall. For example, a cost of 40 with 25 essence held adds 15.
		if (currentEssence < cost)
		{
			int amount = cost - currentEssence;
			
			PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(true);
			transactionRecord.SetData("Promote Tutorial", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
			
			BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID, amount, transactionRecord, "Promote Tutorial", OverflowType.Inbox);
		}

		// Reset so a promotee from an earlier call is not reused. The first valid, promotable hero
		// whose class rarity is Uncommon is chosen.
		PromoteeProfile = null;
		for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers.Count; ++i)
		{
			HeroProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers[i];
			CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(profile.HeroClass);
			if (BanditsUtils.ValidHeroProfile(profile) &&
			    profile.CanPromote() &&
			    classData.Rarity == CharacterDataManager.Rarity.Uncommon)
			{
				PromoteeProfile = profile;
				break;
			}
		}
		if (PromoteeProfile == null)
		{
			for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count; ++i)
			{
				HeroProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster[i];
				CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(profile.HeroClass);
				if (BanditsUtils.ValidHeroProfile(profile) &&
				    profile.CanPromote() &&
				    classData.Rarity == CharacterDataManager.Rarity.Uncommon)
				{
					PromoteeProfile = profile;
					break;
				}
			}
			if (PromoteeProfile == null)
			{
				// No candidate exists anywhere, so a new hero is created at its PromoteLevel, plus
				// a second hero of the same class and tier to act as its promoter.
				PlayerManager.TransactionRecord v = new PlayerManager.TransactionRecord(true);
				v.SetData("Promote Tutorial", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
				PromoteeProfile = BanditsSingleton<PlayerManager>.Instance.AddHero("Thief", CharacterDataManager.Tier.Novice, v, "Promote Tutorial");
				PromoteeProfile.HeroLevel = PromoteeProfile.PromoteLevel;
				
				PlayerManager.TransactionRecord p = new PlayerManager.TransactionRecord(true);
				p.SetData("Promote Tutorial", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
				PromoterProfile = BanditsSingleton<PlayerManager>.Instance.AddHero("Thief", CharacterDataManager.Tier.Novice, p, "Promote Tutorial");
			}
		}
		
		// The promoter must share the promotee's class and tier and be a different profile. The
		// Attackers search can replace a promoter that is already set. Roster and creation are
		// tried only while PromoterProfile is still null.
		if (PromoteeProfile != null)
		{
			for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers.Count; ++i)
			{
				HeroProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers[i];
				CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(profile.HeroClass);
				if (BanditsUtils.ValidHeroProfile(profile) &&
				    profile.HeroClass == PromoteeProfile.HeroClass &&
				    profile.HeroTier == PromoteeProfile.HeroTier &&
				    profile != PromoteeProfile)
				{
					PromoterProfile = profile;
					break;
				}
			}
			if (PromoterProfile == null)
			{
				for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster.Count; ++i)
				{
					HeroProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster[i];
					CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(profile.HeroClass);
					if (BanditsUtils.ValidHeroProfile(profile) &&
						profile.HeroClass == PromoteeProfile.HeroClass &&
					    profile.HeroTier == PromoteeProfile.HeroTier &&
					    profile != PromoteeProfile)
					{
						PromoterProfile = profile;
						break;
					}
				}
				if (PromoterProfile == null)
				{
					PlayerManager.TransactionRecord p = new PlayerManager.TransactionRecord(true);
					p.SetData("Promote Tutorial", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
					PromoterProfile = BanditsSingleton<PlayerManager>.Instance.AddHero(PromoteeProfile.HeroClass, PromoteeProfile.HeroTier, p, "Promote Tutorial");
					// The created promoter is raised to the promotee's MaxLevel.
					PromoterProfile.HeroLevel = PromoteeProfile.MaxLevel;
				}
			}

		}
		
		BanditsSingleton<PlayerManager>.Instance.Save();
	}

	public DragItem GetEquipHeroItem()
	{
		return GetItem(EquipHeroProfile);
	}

	/// <summary>
	/// Matches by equipment ID rather than by profile reference, and only among active, enabled
	/// items in the equip tab inventory.
	/// </summary>
	public DragItem GetEquipmentItem()
	{
		List<EquipmentDragItem> equipmentItems = BanditsSingleton<Heroes>.Instance.DataPanel.heroPage.EquipTab.Inventory.itemList;
		foreach (EquipmentDragItem equipmentItem in equipmentItems)
		{
			if (equipmentItem.isActiveAndEnabled && equipmentItem.EquipmentData.Profile.EquID == EquipmentProfile.EquID)
			{
				return equipmentItem;
			}
		}
		return null;
	}

	public void JumpToEquipHeroPage()
	{
		if (EquipHeroProfile != null)
		{
			BanditsSingleton<Heroes>.Instance.SelectionPanel.RefreshHeroes(EquipHeroProfile);
		}
	}

	/// <summary>
	/// Picks the first valid hero in Attackers; the null check keeps the first match. That hero is
	/// then granted the lowest-level ring of its class's faction.
	/// </summary>
	public void SetupEquipTutorial()
	{
		EquipHeroProfile = null;
		for (int i = 0; i < BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers.Count; ++i)
		{
			HeroProfile profile = BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers[i];
			if (BanditsUtils.ValidHeroProfile(profile) && EquipHeroProfile == null)
			{
				EquipHeroProfile = profile;
			}
		}
		if (EquipHeroProfile != null)
		{
			CharacterDataManager.ClassData heroClass = BanditsSingleton<CharacterDataManager>.Instance.FindClass(EquipHeroProfile.HeroClass);
			List<EquipmentDataManager.EquipmentItemData> rings = BanditsSingleton<EquipmentDataManager>.Instance.EquipmentItems.FindAll(x => x.Faction == heroClass.Faction && x.Template.Type == EquipmentDataManager.Type.Ring);
			EquipmentDataManager.EquipmentItemData ring = MinLevelEquipment(rings);

			PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(true);
			transactionRecord.SetData("Equipment Tutorial", "Hero Menu", PlayerManager.TransactionRecord.AcquireType.Earned);
			EquipmentProfile = BanditsSingleton<PlayerManager>.Instance.AddEquipment(ring.ID, transactionRecord, "Equipment Tutorial");
			
			BanditsSingleton<PlayerManager>.Instance.Save();
		}
	}

	/// <summary>
	/// Linear scan for the smallest Template.Level. The strict &lt; keeps the first of equal
	/// levels, so levels 5, 3, 3 return the item at index 1. An empty list returns null.
	/// </summary>
	private EquipmentDataManager.EquipmentItemData MinLevelEquipment(List<EquipmentDataManager.EquipmentItemData> equipDatas)
	{
		EquipmentDataManager.EquipmentItemData min = null;
		int minLevel = int.MaxValue;
		for (int i = 0; i < equipDatas.Count; ++i)
		{
			if (equipDatas[i].Template.Level < minLevel)
			{
				min = equipDatas[i];
				minLevel = equipDatas[i].Template.Level;
			}
		}
		return min;
	}

	/// <summary>
	/// Returns the claim button of the inbox item whose profile is the one SetupInboxTutorial
	/// stored, compared with ==.
	/// </summary>
	public GameObject GetInboxItem()
	{
		return BanditsSingleton<Inbox>.Instance.inboxItems.Find(x => x.inboxProfile == InboxProfile).ClaimButton.gameObject;
	}
	
	/// <summary>
	/// Adds the reward found under the name "Ruby" to the inbox and keeps the returned profile for
	/// GetInboxItem.
	/// </summary>
	public void SetupInboxTutorial()
	{
		RewardDataManager.RewardData rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward("Ruby");

		InboxProfile = BanditsSingleton<PlayerManager>.Instance.AddInbox(rewardData, "Mailbox Tutorial");

		BanditsSingleton<PlayerManager>.Instance.Save();
	}

	/// <summary>
	/// Compares against the mount data stored by SetupMountTutorial. List.Find returns null when no
	/// active item matches.
	/// </summary>
	public DragItem GetMountItem()
	{
		return BanditsSingleton<Heroes>.Instance.MountPanel.mountSelectionItems.Find(x => x.isActiveAndEnabled && x.MountData.MountData == MountData);
	}

	/// <summary>
	/// Grants the mount found by name, records it as earned, and stores its data for GetMountItem
	/// before saving.
	/// </summary>
	public void SetupMountTutorial()
	{
		PlayerManager.TransactionRecord transactionRecord = new PlayerManager.TransactionRecord(true);
		transactionRecord.SetData("Mount Tutorial", "Stables", PlayerManager.TransactionRecord.AcquireType.Earned);
		MountData = BanditsSingleton<MountDataManager>.Instance.FindMount("Melrose");
		BanditsSingleton<PlayerManager>.Instance.AddMount(MountData.ID, transactionRecord, "Stables");
		
		BanditsSingleton<PlayerManager>.Instance.Save();
	}

	/// <summary>
	/// Returns false with no changes if any valid attack-team hero already has a training level
	/// above 0.
	/// </summary>
	public bool SetupEssenceTutorial()
	{
		foreach (HeroProfile profile in BanditsSingleton<PlayerManager>.Instance.AttackTeam)
		{
			if (BanditsUtils.ValidHeroProfile(profile) && profile.HeroTrainingLevel > 0)
			{
				return false;
			}
		}
		
		// Picks the highest-level valid hero, checking the attack team before the roster. The
		// strict > keeps the earlier hero on a tie.
		int maxLevel = int.MinValue;
		foreach (HeroProfile profile in BanditsSingleton<PlayerManager>.Instance.AttackTeam)
		{
			if (BanditsUtils.ValidHeroProfile(profile) && profile.HeroLevel > maxLevel)
			{
				maxLevel = profile.HeroLevel;
				EssenceHeroProfile = profile;
			}
		}
		foreach (HeroProfile profile in BanditsSingleton<PlayerManager>.Instance.ProfileData.Roster)
		{
			if (BanditsUtils.ValidHeroProfile(profile) && profile.HeroLevel > maxLevel)
			{
				maxLevel = profile.HeroLevel;
				EssenceHeroProfile = profile;
			}
		}
		
		// Fraction of the current level still to earn. For example, HeroXP 30 out of 120 gives
		// 0.75.
		float remainingPerc = (float)(1f - (EssenceHeroProfile.HeroXP / (float)EssenceHeroProfile.ExperienceToNextLevel));
		
		EquationParser parser = BanditsSingleton<EquationDataManager>.Instance.FindParser("EssenceToBoost");
		parser.SetParam("level", EssenceHeroProfile.HeroLevel);
		// The cost is scaled by that fraction and truncated. For example, an equation result of
		// 200 with 0.75 remaining gives 150.
		int cost = (int)(parser.Evaluate() * remainingPerc);
		
		int currentEssence = BanditsSingleton<PlayerManager>.Instance.FindResourceQuantity(BanditsSingleton<ResourceDataManager>.Instance.EssenceID);
		// Only the shortfall is added, and nothing is saved here, unlike the other Setup methods.
		if (currentEssence < cost)
		{
			int amount = cost - currentEssence;
			
			PlayerManager.TransactionRecord v = new PlayerManager.TransactionRecord(true);
			v.SetData("Essence Tutorial", "Lab", PlayerManager.TransactionRecord.AcquireType.Earned);
			
			BanditsSingleton<PlayerManager>.Instance.AddResource(BanditsSingleton<ResourceDataManager>.Instance.EssenceID, amount, v, "Essence Tutorial", OverflowType.Inbox);
		}
		
		return true;
	}

	/// <summary>
	/// Unlike the other JumpTo methods, this selects the hero through Heroes.SelectHero instead of
	/// refreshing the selection panel.
	/// </summary>
	public void JumpToEssenceHeroPage()
	{
		if (EssenceHeroProfile != null)
		{
			BanditsSingleton<Heroes>.Instance.SelectHero(EssenceHeroProfile);
		}
	}
}
