/*
 * Displays one leaderboard row, holding the raw values it was given and showing a medal icon only
 * for the top three ranks.
 */
using DisableLogging;
using I2.Loc;
using TMPro;
using UnityEngine;

public class PlayerRankInfo : BanditsBehaviour
{
    public GameObject Background;

    public TextMeshPro   NameText;

    public TextMeshPro   RankText;

    public TextMeshPro   LevelText;

    public TextMeshPro   BadgeText;

    public tk2dSprite    RankIcon;

    public string Name
    {
        get;
        private set;
    }

    public int Rank
    {
        get;
        private set;
    }

    public int Level
    {
        get;
        private set;
    }

    public int Badge
    {
        get;
        private set;
    }

	void Awake()
	{
		// Limits the displayed name to 16 characters.
		NameText.MaxVisibleCharacters = 16;
	}

    /// <summary>
    /// Name keeps the raw value, while the text shows the form returned by PurgeUsernameID.
    /// </summary>
    public void SetData(int rank, int level, int badge, string name)
    {
        this.Name = name;
        this.Rank = rank;
        this.Level = level;
        this.Badge = badge;
		
		NameText.text = BanditsUtils.PurgeUsernameID(name);
        RankText.SetText("{0}", rank);
        
		LevelText.text = BanditsUtils.ParseStringParam(ScriptLocalization.Town.PlayerLevel, "level", Level.ToString());
        BadgeText.SetText("{0}", Badge);

        string iconName = string.Empty;
        // Only ranks 1, 2 and 3 map to a medal sprite; any other rank leaves iconName empty, so
        // the icon is hidden.
        switch (Rank)
        {
            case 1:
                iconName = "medalLeaderboard1";
                break;
            case 2:
                iconName = "medalLeaderboard2";
                break;
            case 3:
                iconName = "medalLeaderboard3";
                break;
        }


        if (string.IsNullOrEmpty(iconName) == false)
        {
            RankIcon.spriteId = RankIcon.GetSpriteIdByName(iconName);
            GeneralUtils.ToggleGameObject(RankIcon.gameObject, true);
        }
        else
        {
            GeneralUtils.ToggleGameObject(RankIcon.gameObject, false);
        }
    }

    /// <summary>
    /// Copies another row's stored values, passing its raw Name so the display purge runs again
    /// here.
    /// </summary>
    public void SetData(PlayerRankInfo info)
    {
        SetData(info.Rank, info.Level, info.Badge, info.Name);
    }
}
