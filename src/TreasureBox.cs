/*
 * Sets a chest or key icon and an "x{count}" label. Normal and Rare chests pick Large or Small
 * sprites (Rare with useSmall gives chestRareSmall), and keys always use the medium sprite.
 */
using UnityEngine;

public class TreasureBox : BanditsBehaviour
{
	public tk2dSprite Sprite;
	public TMPro.TextMeshPro Label;

	#region Public Methods
	public void SetData(ZoneDataManager.Treasure type, int count, bool useSmall = false)
	{
		string size = "Large";

		if(useSmall)
			size = "Small";

		switch(type)
		{
			case ZoneDataManager.Treasure.Normal:
				Sprite.SetSprite("chest" + size);
				break;

			case ZoneDataManager.Treasure.Rare:
				Sprite.SetSprite("chestRare" + size);
				break;

			case ZoneDataManager.Treasure.Key:
				Sprite.SetSprite("keyMedium");
				break;
		}

		Label.SetText("x{0}", count);
	}
	#endregion
}
