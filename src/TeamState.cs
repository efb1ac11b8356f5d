/*
 * Holds a team's data: its controller, position, energy, reserve size, mount and one HeroState per
 * hero. The copy constructor builds a new hero list with a new HeroState for each entry, so the
 * copy's roster can change without touching the source's.
 */
using System.Collections.Generic;

public class TeamState
{
    public Team team;
    public TeamController Controller;
    public TeamPosition Position;
    public int Energy;
    public int ReserveSize;

    public List<HeroState> Heroes;

    public int MountID;

    public TeamState()
	{
        this.Heroes = new List<HeroState>();
	}

    public TeamState(TeamState state)
    {
        // The team and controller references are shared with the source object, not copied.
        team = state.team;
        Controller = state.Controller;
        Position = state.Position;
        Energy = state.Energy;
        ReserveSize = state.ReserveSize;
        MountID = state.MountID;
        this.Heroes = new List<HeroState>();

        foreach (HeroState heroState in state.Heroes)
        {
            HeroState newHeroState = new HeroState(heroState);
            this.Heroes.Add(newHeroState);
        }
    }

    public void Add(Hero hero)
    {
        HeroState state = new HeroState();
        state.hero = hero;
        this.Heroes.Add(state);
    }

    public void Remove(Hero hero)
    {
        // Removes only the first state for this hero and does nothing if the hero is not present.
        HeroState state = this.Heroes.Find(x => x.hero == hero);
        if (state != null)
        {
            this.Heroes.Remove(state);
        }
    }
}
