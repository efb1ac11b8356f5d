/*
 * Per-team state for a duel, plus a random seed and a simulation flag. The copy constructor builds
 * a new TeamState from each source team, so the copy gets its own list.
 */
using System.Collections.Generic;

public class DuelState
{
	public bool IsSimulation;

	public List<TeamState> Teams;
	public int RandomSeed;

	public DuelState()
	{
		Teams = new List<TeamState>();
	}

	public DuelState(DuelState state)
	{
		Teams = new List<TeamState>();
		RandomSeed = state.RandomSeed;
		IsSimulation = state.IsSimulation;

		foreach (var iter in state.Teams)
		{
			TeamState teamState = new TeamState(iter);
			Teams.Add(teamState);
		}
	}

	/// <summary>
	/// Wraps the team in a fresh TeamState with every other field at its default.
	/// </summary>
	public void Add(Team team)
	{
		TeamState teamState = new TeamState();
		teamState.team = team;
		Teams.Add(teamState);
	}
}
