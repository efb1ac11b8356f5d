using UnityEngine;
using System;

namespace I2.Loc
{
	public static partial class ScriptLocalization
	{

		public static partial class Town
		{
			public static string EquipItemAddText { get{ return Get("Town/EquipItemAddText", false); } }
			public static string PlayerLevel { get{ return Get("Town/PlayerLevel", false); } }
			public static string PvPBonusAimDesc { get{ return Get("Town/PvPBonusAimDesc", false); } }
			public static string PvPBonusAimName { get{ return Get("Town/PvPBonusAimName", false); } }
			public static string PvPBonusEnergyDesc { get{ return Get("Town/PvPBonusEnergyDesc", false); } }
			public static string PvPBonusEnergyName { get{ return Get("Town/PvPBonusEnergyName", false); } }
			public static string PvPBonusHealthDesc { get{ return Get("Town/PvPBonusHealthDesc", false); } }
			public static string PvPBonusHealthName { get{ return Get("Town/PvPBonusHealthName", false); } }
			public static string RequiresTownHall { get{ return Get("Town/RequiresTownHall", false); } }
			public static string RequiresTownLevel { get{ return Get("Town/RequiresTownLevel", false); } }
			public static string StorageCapacity { get{ return Get("Town/StorageCapacity", false); } }
			public static string StorageFull { get{ return Get("Town/StorageFull", false); } }
			public static string TopRank { get{ return Get("Town/TopRank", false); } }
			public static string UnlockRank { get{ return Get("Town/UnlockRank", false); } }
			public static string UpgradeTitle { get{ return Get("Town/UpgradeTitle", false); } }
		}

		public static partial class RewardNames
		{
			public static string Mount { get{ return Get("RewardNames/Mount", false); } }
		}
	}
}
