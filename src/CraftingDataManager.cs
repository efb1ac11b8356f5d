/*
 * Builds the list of craftable recipes from CSV text, which comes either from the TextAsset
 * assigned in the editor or from text handed in by the server, and offers lookups by ID or by
 * reward name. Each data row is read cell by cell into a CraftingData. Reward, item and resource
 * names are resolved through the other data managers, so those managers must already be loaded
 * before parsing. A row is kept only when KongregateManager's CheckABTestGroup accepts its group
 * and condition.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using DisableLogging;

public class CraftingDataManager : BanditsSingleton<CraftingDataManager> {
	public TextAsset CraftingCSV;

	public List<CraftingData> GameCraftables { get; private set; }

	/// <summary>
	/// This does nothing outside the editor, so in builds GameCraftables stays as it was until
	/// ParseServer runs.
	/// </summary>
	public void ParseLocal() {
		if (Application.isEditor) {
			ParseItems(CraftingCSV.text);
		}
	}

	public void ParseServer(string csvText) {
		ParseItems(csvText);
	}

	private void ParseItems(string csvText) {
		// Each parse replaces the whole list rather than appending to it, so reparsing does not
		// duplicate entries.
		GameCraftables = new List<CraftingData>();

		List<List<string>> parsed = CSVParser.Parse(csvText);
		// Row 0 is the header and is skipped.
		for (int x = 1; x < parsed.Count; ++x) {
			int id = 0;
			RewardDataManager.RewardData rewardData = null;
			RewardDataManager.RewardType rewardType = RewardDataManager.RewardType.None;
			ItemDataManager.ItemData itemData = null;
			ResourceDataManager.ResourceData resourceData = null;
			int price = 0;
			int time = 0;

			string abTestGroup = null;
			string abTestCondition = null;

			List<string> column = parsed[x];
			for (int i = 0; i < column.Count; ++i) {
				string entry = column[i];
				// Empty cells leave the defaults set above; for example, a blank time column gives
				// a time of 0.
				if (entry.Length == 0) {
					continue;
				}
				switch (i) {
				case 0:
					id = int.Parse(entry);
					break;
				case 1:
					rewardData = BanditsSingleton<RewardDataManager>.Instance.FindReward(entry);
					break;
				case 2:
					rewardType = (RewardDataManager.RewardType)(int)Enum.Parse(typeof(RewardDataManager.RewardType), entry);
					break;
				// This relies on column 2 having been parsed earlier in this loop. If the type is
				// neither Item nor Resource, or column 2 was blank, the cost name is ignored and
				// both costs stay null.
				case 3:
					if (rewardType == RewardDataManager.RewardType.Item) {
						itemData = BanditsSingleton<ItemDataManager>.Instance.FindItem(entry);
					} else if (rewardType == RewardDataManager.RewardType.Resource) {
						resourceData = BanditsSingleton<ResourceDataManager>.Instance.FindResource(entry);
					}
					break;
				case 4:
					price = int.Parse(entry);
					break;
				case 5:
					time = int.Parse(entry);
					break;
				case 6:
					abTestGroup = entry;
					break;
				case 7:
					abTestCondition = entry;
					break;
				}
			}

			if (BanditsSingleton<KongregateManager>.Instance.CheckABTestGroup(abTestGroup, "Crafting", abTestCondition)) {
				GameCraftables.Add(new CraftingData(id, rewardData, rewardType, itemData, resourceData, price, time));
			}
		}
	}

	public CraftingData FindCraftable(int craftableID) {
		return GameCraftables.Find(x => x.ID == craftableID);
	}

	public CraftingData FindCraftable(string craftableName) {
		return GameCraftables.Find(x => x.Reward.Name.Equals(craftableName));
	}

	public class CraftingData {
		public int ID { get; private set; }

		public RewardDataManager.RewardData Reward { get; private set; }
		public RewardDataManager.RewardType Type { get; private set; }
		public ItemDataManager.ItemData ItemCost { get; private set; }
		public ResourceDataManager.ResourceData ResourceCost { get; private set; }
		public int Price { get; private set; }
		public int Time { get; private set; }

		public CraftingData(
				int id,
				RewardDataManager.RewardData reward, RewardDataManager.RewardType type, ItemDataManager.ItemData itemCost, ResourceDataManager.ResourceData	resourceCost, int price,
				int time) {
			ID = id;
			Reward = reward;
			Type = type;
			ItemCost = itemCost;
			ResourceCost = resourceCost;
			Price = price;
			Time = time;
		}
	}
}
