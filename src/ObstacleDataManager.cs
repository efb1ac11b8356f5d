/*
 * Loads obstacle definitions from CSV text into a list of ObstacleData and looks them up by ID or
 * by grid cell. Parsing runs in two passes: each row is built with its prerequisite IDs kept as
 * raw integers, then FinishParse on every entry turns those IDs into ObstacleData through this
 * singleton's FindObstacle. Because of this, a row may name an obstacle that is defined later.
 * Reward data must already be loaded, since each row looks up and clones its reward while it is
 * being built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class ObstacleDataManager : BanditsSingleton<ObstacleDataManager> {
	public class ObstacleData {
		public ObstacleData(int id, string type, string pos, int level, string obstacles, int cost, string reward, string overrideSubtype, string tiles)
		{
			this.ID = id;
			this.Type = type;

			// Position is "x,y", so "3,5" gives GridX 3 and GridY 5.
			var parsed = pos.Split (',');
			this.GridX = int.Parse (parsed[0]);
			this.GridY = int.Parse (parsed[1]);

			this.RequireLevel = level;

			this.RequireObstacles = new List<ObstacleData> ();
			// IDs wait here until FinishParse, because the obstacles they name may not have been
			// built yet.
			tempObstacles = new List<int> ();
			if (!string.IsNullOrEmpty (obstacles)) {
				parsed = obstacles.Split (',');
				foreach (var o in parsed) {
					tempObstacles.Add (int.Parse (o));
				}
			}

			this.Cost = cost;

			// An empty reward cell leaves Reward null.
			if (!string.IsNullOrEmpty (reward)) {

				var u = BanditsSingleton<RewardDataManager>.Instance.FindReward (reward);
				this.Reward = BanditsSingleton<RewardDataManager>.Instance.CreateRewardClone (u, overrideSubtype, false);
			}

			this.Tiles = new List<Vector2> ();
			if(!string.IsNullOrEmpty(tiles)){
				// Tiles are ';'-separated "x,y" pairs read with invariant culture, so "0.5,1;2,3"
				// gives (0.5,1) and (2,3).
				parsed = tiles.Split(';');
				foreach(var t in parsed){
					var pTile = t.Split(',');
					Vector2 tile = new Vector2(float.Parse(pTile[0], CultureInfo.InvariantCulture),float.Parse(pTile[1], CultureInfo.InvariantCulture));
					this.Tiles.Add(tile);
				}
			}
		}

		private List<int> tempObstacles;

		public int ID { get; private set; }
		public string Type {get; private set;}
		public int GridX { get; private set; }
		public int GridY { get; private set; }
		public int RequireLevel { get; private set; }
		public List<ObstacleData> RequireObstacles { get; private set; }
		public int Cost { get; private set; }
		public RewardDataManager.RewardData Reward { get; private set; }
		public List<Vector2> Tiles { get; private set;}

		/// <summary>
		/// Call only after GameObstacles holds every row. An ID with no match adds null, since
		/// List.Find returns null when nothing matches.
		/// </summary>
		public void FinishParse()
		{
			foreach(var o in tempObstacles)
			{
				RequireObstacles.Add(BanditsSingleton<ObstacleDataManager>.Instance.FindObstacle(o));
			}
		}
	}

	public TextAsset ObstacleCSV;

	public List<ObstacleData> GameObstacles { get; private set; }

	public void ParseLocal()
	{
		if (Application.isEditor)
			ParseObstacles (ObstacleCSV.text);
	}

	public void ParseServer(string ObstacleText)
	{
		ParseObstacles (ObstacleText);
	}

	private void ParseObstacles(string csvText) {
		GameObstacles = new List<ObstacleData>();
		List<List<string>> parsedCSV = CSVParser.Parse( csvText );
		// Row 0 is the header. Empty cells keep the defaults below, and columns past index 8 are
		// ignored.
		for(int i = 1; i < parsedCSV.Count; i++)
		{
			int iD = 0;
			string type = null;
			string pos = null;
			int level = 0;
			string obstacles = null;
			int cost = 0;
			string reward = null;
			string overrideSubtype = null;
			string tiles = null;

			List<string> values = parsedCSV[i];
			for(int j = 0; j < values.Count; j++) {
				if(values[j].Length == 0)
				{
					continue;
				}
				switch(j)
				{
				case (0):
					iD = int.Parse(values[j]);
					break;

				case (1):
					type = values[j];
					break;

				case (2):
					pos = values[j];
					break;

				case (3):
					level = int.Parse(values[j]);
					break;

				case (4):
					obstacles = values[j];
					break;

				case (5):
					cost = int.Parse(values[j]);
					break;

				case (6):
					reward = values[j];
					break;

				case (7):
					overrideSubtype = values[j];
					break;
				
				case (8):
					tiles = values[j];
					break;
				};
			}
			
			GameObstacles.Add(new ObstacleData(iD, type, pos, level, obstacles,cost, reward, overrideSubtype, tiles));
		}

		// Second pass, run after all rows exist so that prerequisite IDs can refer to any row.
		foreach (var o in GameObstacles) {
			o.FinishParse();
		}
	}

	/// <summary>
	/// Returns the first obstacle at that cell, or null.
	/// </summary>
	public ObstacleData FindObstacle(int gridX, int gridY) {
		return GameObstacles.Find (x => {return (x.GridX == gridX && x.GridY == gridY);});
	}

	public ObstacleData FindObstacle(int id) {
		return GameObstacles.Find (x => {return (x.ID == id);});
	}
}
