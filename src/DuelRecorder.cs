/*
 * Records the human player's spell casts turn by turn during a duel, and later replays them from a
 * file under the persistent data path. In Record mode, SetupRecording captures the random seed and
 * both teams' controllers, classes and tiers. Record then buffers each cast, RecordEndTurn moves
 * the buffer into the session as one turn, and Save writes the session with BinaryFormatter. In
 * Playback mode, the constructor loads the file, SetupPlayback applies the seed and teams to the
 * DuelManager, and each Playback call re-issues the oldest stored turn. Both modes skip simulated
 * turns and non-human teams.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class DuelRecorder {
	public enum State {
		None,
		Record,
		Playback,
	}

	[Serializable]
	private class Action {
		public TeamController casterTeamController;
		public Hero.Lane casterLane;
		public TeamController targetTeamController;
		public Hero.Lane targetLane;
		public string spellName;
	}

	[Serializable]
	private class DuelSession {
		public TeamController mainController;
		public List<string> mainClass;
		public List<CharacterDataManager.Tier> mainTier;
		public TeamController oppController;
		public List<string> oppClass;
		public List<CharacterDataManager.Tier> oppTier;

		public List<List<Action>> duelActions;
		public int RandomSeed;

		public void SetupRecording(DuelManager mgr) {
			RandomSeed = UnityEngine.Random.seed;
			mainController = mgr.mainController;
			mainClass = new List<string>();
			mainTier = new List<CharacterDataManager.Tier>();
			foreach (var hero in mgr.mainTeam.Heroes) {
				mainClass.Add(hero.HeroClass);
				mainTier.Add(hero.HeroTier);
			}
			oppController = mgr.opponentController;
			oppClass = new List<string>();
			oppTier = new List<CharacterDataManager.Tier>();
			foreach (var hero in mgr.opponentTeam.Heroes) {
				oppClass.Add(hero.HeroClass);
				oppTier.Add(hero.HeroTier);
			}

			duelActions = new List<List<Action>>();
		}

		public void SetupPlayback(DuelManager mgr) {
			// Setting the recorded seed makes UnityEngine.Random start from the same state as when
			// recording began. Recorded heroes beyond the current team's size are ignored.
			UnityEngine.Random.seed = RandomSeed;
			mgr.mainController = mainController;
			mgr.mainTeam.Controller = mainController;
			for (int i = 0; i < mainClass.Count; i++) {
				if (i < mgr.mainTeam.Heroes.Count) {
					mgr.mainTeam.Heroes[i].HeroClass = mainClass[i];
					mgr.mainTeam.Heroes[i].HeroTier = mainTier[i];
				}
			}

			mgr.opponentController = oppController;
			mgr.opponentTeam.Controller = oppController;
			for (int i = 0; i < oppClass.Count; i++) {
				if (i < mgr.opponentTeam.Heroes.Count) {
					mgr.opponentTeam.Heroes[i].HeroClass = oppClass[i];
					mgr.opponentTeam.Heroes[i].HeroTier = oppTier[i];
				}
			}
		}
	}

	/// <summary>
	/// Restricts deserialization to the listed types. BindToType resolves the assembly-qualified
	/// name and throws SerializationException for any other type.
	/// </summary>
	private sealed class SessionBinder : SerializationBinder {
		private static readonly Type[] allowedTypes = new Type[] {
			typeof(DuelSession),
			typeof(Action),
			typeof(string),
			typeof(TeamController),
			typeof(Hero.Lane),
			typeof(CharacterDataManager.Tier),
			typeof(List<string>),
			typeof(List<CharacterDataManager.Tier>),
			typeof(List<Action>),
			typeof(List<List<Action>>),
		};

		public override Type BindToType(string assemblyName, string typeName) {
			Type type = Type.GetType(typeName + ", " + assemblyName);
			Type checkedType = type;
			// Array types are reduced to their element type, so an array such as Action[] passes
			// because Action is listed.
			while (checkedType != null && checkedType.IsArray) {
				checkedType = checkedType.GetElementType();
			}
			if (checkedType == null || Array.IndexOf(allowedTypes, checkedType) < 0) {
				throw new SerializationException("Unexpected type in duel record: " + typeName);
			}
			return type;
		}
	}

	private DuelManager duelMgr;
	private List<Action> turnActions;

	private DuelSession session;

	public State state { get; private set; }

	public DuelRecorder(DuelManager mgr, State _state) {
		duelMgr = mgr;
		state = _state;
		turnActions = new List<Action>();
		if (state == State.Record) {
			// In Record mode the file is named after the local time, to the second. In Playback
			// mode, duelMgr.recorderFile must already be set before construction.
			duelMgr.recorderFile = "DuelRecord-" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss" );
			session = new DuelSession();
		}
		else {
			Load();
		}
	}

	public void Record(Hero caster, Hero target, CharacterDataManager.SpellData spellData) {
		// A cast is kept only if it comes from a human team outside simulation. A null target is
		// stored as TeamController.None and Hero.Lane.None.
		if (state == State.Record && !duelMgr.State.IsSimulation && duelMgr.IsHuman(caster.CurrentTeam)){
			Action action = new Action();
			action.casterTeamController = caster.CurrentTeam.Controller;
			action.casterLane = caster.CurrentLane;
			if (target != null) {
				action.targetTeamController = target.CurrentTeam.Controller;
				action.targetLane = target.CurrentLane;
			}
			else {
				action.targetTeamController = TeamController.None;
				action.targetLane = Hero.Lane.None;
			}
			if (spellData != null) {
				action.spellName = spellData.Name;
			}
			turnActions.Add(action);
		}
	}

	public void RecordEndTurn(Team team) {
		if (state == State.Record && !duelMgr.State.IsSimulation && duelMgr.IsHuman(team))
		{
			// The list is copied because turnActions is cleared and reused for the next turn.
			// SetupRecording must run first, since it creates duelActions.
			List<Action> clone = turnActions.ToList();
			session.duelActions.Add(clone);

			turnActions.Clear();
		}
	}

	public void Playback(Team team) {
		if (state == State.Playback && session != null && !duelMgr.State.IsSimulation && duelMgr.IsHuman(team) && session.duelActions.Count > 0)
		{
			// Turns are consumed front to back, one per call. The list shrinks each time, so a
			// second replay needs the file to be loaded again.
			var actions = session.duelActions[0];
			session.duelActions.Remove(actions);
			foreach (var act in actions) {
				var action = act;
				var caster = duelMgr.GetHero(action.casterTeamController, action.casterLane);
				var target = duelMgr.GetHero(action.targetTeamController, action.targetLane);

				if (caster != null) {
					// The spell is matched by name among the caster's spells. A cast whose caster
					// isn't found is skipped.
					var data = caster.HeroData.Spells.Find(x=>x.Name == action.spellName);
					duelMgr.AddSpellCast(caster, target, data);
				}
			}
		}
	}
		
	public void Save() {
		if (state == State.Record) {
			using (FileStream fs = File.Create(Application.persistentDataPath + "/" + duelMgr.recorderFile)) {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, session);
				fs.Close();
			}
		}
	}

	public void Load() {
		// If the file is missing, session stays null, and SetupPlayback and Playback then do
		// nothing.
		if (state == State.Playback && File.Exists(Application.persistentDataPath + "/" + duelMgr.recorderFile)) {
			using (FileStream fs = File.Open(Application.persistentDataPath + "/" + duelMgr.recorderFile, FileMode.Open)) {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new SessionBinder();
				session = (DuelSession)bf.Deserialize(fs);
				fs.Close();
			}
		}
	}

	public void SetupRecording() {
		if (session != null && state == State.Record) {
			session.SetupRecording(duelMgr);
		}
	}

	public void SetupPlayback() {
		if (session != null && state == State.Playback) {
			session.SetupPlayback(duelMgr);
		}
	}
} 
