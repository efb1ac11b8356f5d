/*
 * Fills a row of hero slots with a team's name and hero profiles, and reports whether every placed
 * profile was valid. It keeps the profiles and any opponent for the caller to read, and raises
 * OnOpponentChosen with itself when clicked.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;

public class OpponentTeam : BanditsBehaviour
{
	
	// variables
	// -------------------------------------------------------------------------
	public TextMeshPro TeamName;
	
	public List<HeroBoxItem> Heroes;

    public List<HeroProfile> HeroProfiles { get; private set; }

    public PvPManager.Opponent Opponent { get; private set; }

    public delegate void OpponentTeamDelegate(OpponentTeam team);
    public event OpponentTeamDelegate OnOpponentChosen;

	// set data
	public void SetData ( PvPManager.Opponent opponent)
	{
		Opponent = opponent;
		SetData (opponent.Name, opponent.Team.HeroData);
	}

	/// <summary>
	/// Profiles fill slots in order. Profiles beyond the slot count are ignored, and any unused
	/// slots keep their previous state. An invalid profile hides its slot and makes the result
	/// false. For example, with 4 slots and 5 profiles where the third is invalid, slots 1, 2 and 4
	/// are shown, slot 3 is hidden, and the call returns false. An empty list returns true.
	/// </summary>
	public bool SetData ( string playerName, List<HeroProfile> heroData)
	{
		bool heroesLoaded = true;

		TeamName.text = playerName;
		
		
		this.HeroProfiles = heroData;
		int heroProfileCount = 0;
		foreach (HeroProfile hero in HeroProfiles)
		{
			if (heroProfileCount < Heroes.Count)
			{
				if (BanditsUtils.ValidHeroProfile(hero))
				{
					Heroes[heroProfileCount].gameObject.SetActive(true);
					Heroes[heroProfileCount].SetData(hero);
				}
				else
				{
					Heroes[heroProfileCount].gameObject.SetActive(false);
					heroesLoaded = false;
				}
			}
			else
			{
				break;
			}
			heroProfileCount++;
		}

		return heroesLoaded;
	}
	
	/// <summary>
	/// Clears only the stored references; the name text and the slot visuals stay as they are.
	/// </summary>
	public void ClearData()
	{
		this.HeroProfiles = null;
		this.Opponent = null;
	}
	
	void OnChooseClick()
	{
		if (OnOpponentChosen != null)
			OnOpponentChosen(this);
	}
}
