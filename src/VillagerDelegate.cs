/*
 * Spawns villagers for the Building on the same object and walks each one around the tile grid at
 * random. Villagers are spawned when the building starts at a rank above zero, or when an upgrade
 * brings it to rank 1. Each villager gets a Walker that waits five to nine seconds in the Wait
 * coroutine, then takes a random number of single-tile steps. Each step is drawn from weighted
 * directions and chained through the actor's move-complete event. When a walk ends, the walker
 * unhooks and returns to Wait, looping for as long as ToRestart stays true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VillagerDelegate : BanditsBehaviour
{
    #region Private Fields

    private Building building;
    private List<Walker> villagerWalkers = new List<Walker> ();

    #endregion

    #region Walker State

    /// <summary>
    /// Drives one actor. Start begins a walk, Step picks and starts one move, HandleMoveComplete
    /// either steps again or ends the walk, and Stop ends the walk on the current tile.
    /// </summary>
    public class Walker
    {
        #region Properties

        public float WaitTime {get; private set;}
        public bool ToRestart {get; private set;}
        /// <summary>
        /// True from Start until a walk finishes, so neither Wait nor CheckOverlap restarts a
        /// walker in the middle of a walk.
        /// </summary>
        public bool IsRunning {get; private set;}
        public MapObject MapObject {get; private set;}

        #endregion

        #region State Variables

        public enum State
        {
            Idle,
            Wander
        }

        #endregion

        #region Constants

        private const float SpeedModifier = 1.0f;
        private const float CurrentDirectionWeight = 1.5f;

        #endregion

        #region Fields

        private Actor character;
        private State walkerState;
        private VillagerDelegate vDelegate;
        private int totalSteps;
        private int currentStep;
        private DiscreteFinitePDF stepPDF;
        private TileMap.Direction currentDirection;
        private TileMap.Direction reverseDirection;

        #endregion

        #region Constructor

        /// <summary>
        /// Starts not running and with ToRestart true, so the first Wait after AddCharacter starts
        /// a walk. stepPDF gives step counts from 1 to 4 the weights 0.2, 1.0, 1.0 and 0.3.
        /// </summary>
        public Walker (Actor character, State walkerState, VillagerDelegate vDelegate)
        {
            this.character = character;
            this.walkerState = walkerState;
            this.vDelegate = vDelegate;
            MapObject = character.GetComponent<MapObject> ();
            WaitTime = Random.Range (5.0f, 9.0f);
            currentDirection = TileMap.Direction.None;
            reverseDirection = TileMap.Direction.None;
            ToRestart = true;
            IsRunning = false;

            // Weights by step count
            stepPDF = new DiscreteFinitePDF (1, 4, new float[] {0.20f, 1.0f, 1.0f, 0.30f});
        }

        #endregion
        #region Public Methods

        public void Start ()
        {
            // An Idle walker does nothing here: it never hooks the move event, never moves, and is
            // never queued for Wait again.
            if (walkerState == State.Wander)
            {
                // Attach event
                character.OnMoveComplete += HandleMoveComplete;

                // Init
                currentStep = 0;
                totalSteps = stepPDF.Sample ();
                WaitTime = Random.Range (5.0f, 9.0f);
                currentDirection = TileMap.Direction.None;
                reverseDirection = TileMap.Direction.None;
                IsRunning = true;

                // Start a run
                Step (false);
            }
        }

        /// <summary>
        /// When isOverlapping is true, the move goes ahead even if the draw would otherwise end the
        /// walk, so an overlapping villager keeps moving.
        /// </summary>
        public void Step (bool isOverlapping)
        {
            // Get the weights
            float[] directionWeights = new float[5] {1.0f, 1.0f, 1.0f, 1.0f, 1.0f};
            // Every slot starts at 1.0, and setting currentDirection adds 1.5 to its slot, for a
            // weight of 2.5. The wall checks below treat slots 0 to 3 as Left, Right, Up and Down.
            if (currentDirection != TileMap.Direction.None)
            {
                // Continuing in the same path
                directionWeights[(int)currentDirection] += CurrentDirectionWeight;
            }
            if (reverseDirection != TileMap.Direction.None)
            {
                // Do not go back in a straight line
                directionWeights[(int)reverseDirection] = 0.0f;
            }

            // A direction gets weight 0 when its tile cannot be occupied or lies outside the
            // spawner's grid bounds; for example, at GridX equal to MaxGridX, Right is ruled out.
            if (MapObject.CanOccupy (TileMap.Direction.Right) == false || MapObject.GridX + 1 > BanditsSingleton<VillagerSpawner>.Instance.MaxGridX)
            {
                // There is a wall
                directionWeights[1] = 0.0f;
            }
            if (MapObject.CanOccupy (TileMap.Direction.Left) == false || MapObject.GridX - 1 < BanditsSingleton<VillagerSpawner>.Instance.MinGridX)
            {
                // There is a wall
                directionWeights[0] = 0.0f;
            }
            if (MapObject.CanOccupy (TileMap.Direction.Up) == false || MapObject.GridY + 1 > BanditsSingleton<VillagerSpawner>.Instance.MaxGridY)
            {
                // There is a wall
                directionWeights[2] = 0.0f;
            }
            if (MapObject.CanOccupy (TileMap.Direction.Down) == false || MapObject.GridY - 1 < BanditsSingleton<VillagerSpawner>.Instance.MinGridY)
            {
                // There is a wall
                directionWeights[3] = 0.0f;
            }

            DiscreteFinitePDF pdf = new DiscreteFinitePDF (0, 4, directionWeights);

            TileMap.Direction newDirection = (TileMap.Direction)pdf.Sample ();
            // Drawing None or the reverse direction stops the walk in place and asks for a
            // restart, unless the villager is overlapping.
            if ((newDirection == TileMap.Direction.None || newDirection == reverseDirection) && isOverlapping == false)
            {
                // The step didn't work, stop the character and wait
                Stop (true);
            }
            else
            {
                // Move in the selected direction
                int xOffset = 0;
                int yOffset = 0;
                // The value GetOffset returns is stored as reverseDirection, and the next Step
                // sets that slot's weight to 0.
                reverseDirection = TileMap.GetOffset (newDirection, ref xOffset, ref yOffset);
                character.MoveActor (MapObject.GridX + xOffset, MapObject.GridY + yOffset, SpeedModifier, true, "walk");

                // Count up the step
                currentStep ++;
            }
        }

        /// <summary>
        /// The walk ends only when the step count is reached and the villager does not overlap
        /// anything, so an overlapping villager keeps stepping past its count.
        /// </summary>
        private void HandleMoveComplete ()
        {
            // Check if we are overlapping
            bool isOverlapping = MapObject.HasOverlap ();

            // Check if we are done
            if ((currentStep >= totalSteps) && (isOverlapping == false))
            {
                // Detach event
                character.OnMoveComplete -= HandleMoveComplete;

                IsRunning = false;
                // Walker is a plain class, so the coroutine is started by name on the delegate,
                // with this walker as its argument.
                vDelegate.StartCoroutine ("Wait", this);
            }
            else
            {
                // Step again
                Step (isOverlapping);
            }
        }

        /// <summary>
        /// Sets the step count to its limit and runs the completion check at once, so the walk ends
        /// where the villager stands unless it overlaps. restart decides whether Wait will start it
        /// again.
        /// </summary>
        public void Stop (bool restart)
        {
            // Finish in place
            currentStep = totalSteps;
            ToRestart = restart;

            // Finish out the walk
            HandleMoveComplete ();
        }

        #endregion
    }

    #endregion

    #region Unity Methods

    private void Awake ()
    {
        building = GetComponent<Building> ();
        if (building != null)
        {
            building.OnUpgradeComplete += HandleUpgradeComplete;
        }
    }

    private void OnDestroy ()
    {
        if (building != null)
        {
            building.OnUpgradeComplete -= HandleUpgradeComplete;
        }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Spawns only when the rank reaches 1, so later upgrades add no more villagers.
    /// </summary>
    private void HandleUpgradeComplete (Building building)
    {
        if (building != null && building.Profile.BuildingRank == 1)
        {
            SpawnVillagers ();
        }
    }

    #endregion

    #region Unity Methods

    /// <summary>
    /// A building that is already at rank 1 or above gets its villagers here; at rank 0 it waits
    /// for the upgrade handler.
    /// </summary>
    private void Start ()
    {
        if (building != null && building.Profile.BuildingRank > 0)
        {
            SpawnVillagers ();
        }
    }

    #endregion

    #region Public Methods

    public void AddCharacter (Actor newCharacter)
    {
        Walker newWalker = new Walker (newCharacter, Walker.State.Wander, this);
        villagerWalkers.Add (newWalker);
        StartCoroutine ("Wait", newWalker);
    }

    /// <summary>
    /// Restarts the walker only if it still wants a restart and is not already walking, so a walk
    /// that CheckOverlap started in the meantime is not started twice.
    /// </summary>
    public IEnumerator Wait (Walker walker)
    {
        yield return new WaitForSeconds (walker.WaitTime);
        if (walker.ToRestart == true && walker.IsRunning == false)
        {
            // Restart this guy
            walker.Start ();
        }
    }

    /// <summary>
    /// Starts every idle walker whose villager now overlaps something, so that villager walks off
    /// the overlap.
    /// </summary>
    public void CheckOverlap (Building building)
    {
        for (int i = 0; i < villagerWalkers.Count; i ++)
        {
            if (villagerWalkers[i].IsRunning == false && villagerWalkers[i].MapObject.HasOverlap () == true)
            {
                // We need to make this guy go
                villagerWalkers[i].Start ();
            }
        }

    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Spawns up to two villagers, one for each of the villagerA and villagerB keys in the
    /// building's params, passing each key's value to the spawner.
    /// </summary>
    private void SpawnVillagers ()
    {
        if (building != null)
        {
            // Add villagers if they're around
            if (building.BuildingData.Params.ContainsKey ("villagerA"))
            {
                AddCharacter (BanditsSingleton<VillagerSpawner>.Instance.SpawnVillager (building.BuildingData.Params["villagerA"]));
            }
            if (building.BuildingData.Params.ContainsKey ("villagerB"))
            {
                AddCharacter (BanditsSingleton<VillagerSpawner>.Instance.SpawnVillager (building.BuildingData.Params["villagerB"]));
            }
        }
    }

    #endregion
}
