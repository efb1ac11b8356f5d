/*
 * Places heroes as villagers on the town's road tiles. Start builds uniform weight tables over the
 * grid bounds, subscribes to hero removal, and spawns valid attackers and then valid roster heroes
 * until SpawnLimit is reached. Each spawned actor gets a VillagerDelegate and is tracked by its
 * profile, so HandleHeroRemove can destroy it. FindSpawnPosition picks a random road tile inside
 * the bounds and lowers the weight tables at that tile's x and y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using UnityEngine;

public class VillagerSpawner : BanditsSceneSingleton<VillagerSpawner>
{
    public TileMap TileMap;

    /// <summary>
    /// The grid bounds are inclusive on both ends and limit both the weight tables and the road
    /// tiles that can be used for spawning.
    /// </summary>
    public int MinGridX = 15;

    public int MaxGridX = 42;

    public int MinGridY = 22;

    public int MaxGridY = 46;

    public int SpawnLimit = 6;

    /// <summary>
    /// Maps each spawned profile to its actor; its Count is what SpawnLimit is checked against.
    /// </summary>
    private Dictionary<HeroProfile, Actor> Heroes = new Dictionary<HeroProfile, Actor>();

    private DiscreteFinitePDF spawnXPDF;

    private DiscreteFinitePDF spawnYPDF;

    private List<Vector2> Spots;

    // Use this for initialization
    private void Start()
    {
        // One equal weight per column. For example, 15..42 gives 28 weights of 1 and 22..46 gives
        // 25 weights.
        float[] xProbs = Enumerable.Repeat(1f, this.MaxGridX - this.MinGridX + 1).ToArray();
        this.spawnXPDF = new DiscreteFinitePDF(this.MinGridX, this.MaxGridX, xProbs);
        float[] yProbs = Enumerable.Repeat(1f, this.MaxGridY - this.MinGridY + 1).ToArray();
        this.spawnYPDF = new DiscreteFinitePDF(this.MinGridY, this.MaxGridY, yProbs);

        PlayerManager.Instance.OnHeroRemove += this.HandleHeroRemove;

        // Attackers are placed first, so with the default limit of 6 the roster only gets the
        // places they leave free.
        foreach (HeroProfile indv in PlayerManager.Instance.ProfileData.Attackers)
        {
            if (BanditsUtils.ValidHeroProfile(indv) && this.Heroes.Count < this.SpawnLimit)
            {
                Actor actor = this.SpawnHeroes(indv);
                VillagerDelegate villagerDelegate = actor.gameObject.AddComponent<VillagerDelegate>();
                villagerDelegate.AddCharacter(actor);
                this.Heroes[indv] = actor;
            }
        }

        foreach (HeroProfile indv in PlayerManager.Instance.ProfileData.Roster)
        {
            if (BanditsUtils.ValidHeroProfile(indv) && this.Heroes.Count < this.SpawnLimit)
            {
                Actor actor = this.SpawnHeroes(indv);
                VillagerDelegate villagerDelegate = actor.gameObject.AddComponent<VillagerDelegate>();
                villagerDelegate.AddCharacter(actor);
                this.Heroes[indv] = actor;
            }
        }
    }

    protected override void OnDestroy()
    {
        // Checked first so that removing the handler does not touch PlayerManager once it is no
        // longer initialized.
        if (PlayerManager.Initialized)
        {
            PlayerManager.Instance.OnHeroRemove -= this.HandleHeroRemove;
        }
    }

    private void HandleHeroRemove(HeroProfile profile)
    {
        if (this.Heroes.ContainsKey(profile))
        {
            // Destroys the actor's GameObject and stops tracking it, which lowers Count below
            // SpawnLimit.
            GameObject.Destroy(this.Heroes[profile].gameObject);
            this.Heroes.Remove(profile);
        }
    }

    public Actor SpawnHeroes(HeroProfile profile)
    {
        // The second name argument lower-cases the first letter of the class and appends the
        // tier's integer value. For example, class "Archer" with a tier value of 2 gives
        // "archer2".
        Actor actor = ActorSpawner.Instance.SpawnActorWithMapObject(profile.HeroClass, char.ToLower(profile.HeroClass[0]) + profile.HeroClass.Substring(1) + ((int) profile.HeroTier).ToString(), string.Empty, string.Empty, "idle", "idle");
        this.FindSpawnPosition(actor.gameObject);
        return actor;
    }

    public Actor SpawnVillager(string villagerCharacter)
    {
        // Same naming as heroes, but always with "1" as the suffix.
        Actor actor = ActorSpawner.Instance.SpawnActorWithMapObject(villagerCharacter, char.ToLower(villagerCharacter[0]) + villagerCharacter.Substring(1) + "1", string.Empty, string.Empty, "idle", "idle");
        this.FindSpawnPosition(actor.gameObject);
        return actor;
    }

    private void FindSpawnPosition(GameObject characterObject)
    {
        // The list of road tiles is built once, on the first spawn, and reused afterwards, so
        // later changes to the tile map do not change it.
        if (this.Spots == null)
        {
            this.Spots = new List<Vector2>();

            for (int i = this.MinGridX; i <= this.MaxGridX; ++i)
            {
                for (int j = this.MinGridY; j <= this.MaxGridY; ++j)
                {
                    if (TileMap.Instance.IsRoadTile(i, j))
                    {
                        this.Spots.Add(new Vector2(i, j));
                    }
                }
            }
        }

        // Int Range excludes its upper bound, so every index in Spots can be picked.
        int spot = UnityEngine.Random.Range(0, this.Spots.Count);

        int spawnX = (int) this.Spots[spot].x;
        int spawnY = (int) this.Spots[spot].y;

        MapObject mapObject = characterObject.GetComponent<MapObject>();
        mapObject.SetToGridPosition(spawnX, spawnY, false);

        Actor actor = characterObject.GetComponent<Actor>();
        // Int Range(0, 3) picks one of the Direction values 0, 1 or 2.
        actor.FaceDirection((Actor.Direction) UnityEngine.Random.Range(0, 3));

        // Weight is moved by -1 at the chosen column and row, with 0.3 passed as the third
        // argument.
        this.spawnXPDF.ChangeWeight(spawnX, -1f, 0.3f);
        this.spawnYPDF.ChangeWeight(spawnY, -1f, 0.3f);
    }

    public void CheckOverlap(Building building)
    {
        // Only buildings that carry a VillagerDelegate component are checked; each one checks
        // itself against the given building.
        foreach (Building indvBuilding in BuildingManager.Instance.CurrentBuildings)
        {
            VillagerDelegate villagerDelegate = indvBuilding.GetComponent<VillagerDelegate>();
            if (villagerDelegate == null)
            {
                continue;
            }

            villagerDelegate.CheckOverlap(building);
        }
    }
}
