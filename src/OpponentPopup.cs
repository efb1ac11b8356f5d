using UnityEngine;


// OPPONENT POPUP
// =============================================================================
public class OpponentPopup : WoodPopup
{
	// variables
	// -------------------------------------------------------------------------
	public BonusesPopup BonusesPopup;
	public OpponentTeam TeamOne;
	public OpponentTeam TeamTwo;
	public OpponentTeam TeamThree;
   	public OpponentTeam TeamFour;

	// methods
	// -------------------------------------------------------------------------
	// set popop listener
    protected override void Awake()
    {
		base.Awake();
		
		TeamOne.OnOpponentChosen += HandleOpponentChosen;
		TeamTwo.OnOpponentChosen += HandleOpponentChosen;
		TeamThree.OnOpponentChosen += HandleOpponentChosen;
		TeamFour.OnOpponentChosen += HandleOpponentChosen;
	}
	
	// remove popup listener
	void OnDestroy()
	{
		TeamOne.OnOpponentChosen -= HandleOpponentChosen;
		TeamTwo.OnOpponentChosen -= HandleOpponentChosen;
		TeamThree.OnOpponentChosen -= HandleOpponentChosen;
		TeamFour.OnOpponentChosen -= HandleOpponentChosen;
	}
	
	// handle opponent chosen
	void HandleOpponentChosen(OpponentTeam team)
	{
		// close popup
		ClosePopup();

		// notify PvP manager
		BanditsSingleton<PvPManager>.Instance.SelectOpponent(team.Opponent);
		this.BonusesPopup.SetData( team.TeamName.text, team.HeroProfiles);

		// clear team info
		TeamOne.ClearData();
		TeamTwo.ClearData();
		TeamThree.ClearData();
		TeamFour.ClearData();

		// open bonuses popup
		this.BonusesPopup.OpenPopup();
	}

	// set data one
	public void SetDataOne(PvPManager.Opponent opponent)
	{
		TeamOne.SetData(opponent);
	}
	
	// set data two
	public void SetDataTwo(PvPManager.Opponent opponent)
	{
		TeamTwo.SetData(opponent);
	}
	
	// set data three
	public void SetDataThree(PvPManager.Opponent opponent)
	{
		TeamThree.SetData(opponent);
	}
	
	// set data four
	public void SetDataFour(PvPManager.Opponent opponent)
	{
		TeamFour.SetData(opponent);
	}

}
