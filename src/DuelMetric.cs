/*
 * Records per-hero health, buff and debuff history over a set number of back-to-back duels, then
 * writes all of it as comma-separated text. InitiateDuel opens a session and registers every hero
 * on both teams. FixedUpdate advances the session's tick counter, which timestamps health changes.
 * DuelResult closes the session and then either starts the next duel or, after Counts sessions,
 * writes the report. When Counts is zero or less, no session opens and every recording call does
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using System.IO;

public class DuelMetric : BanditsSceneSingleton<DuelMetric> {
	private class HeroMetric {
		/// <summary>
		/// Keyed by fixed-step tick. Two changes in the same tick overwrite each other, so only the
		/// last survives: 80 then 70 at tick 5 stores 70.
		/// </summary>
		public Dictionary<int, int> healthChange = new Dictionary<int, int>();
		public List<string> buffs = new List<string>();
		public List<string> debuffs = new List<string>();
	}

	private class SessionMetric {
		public int counter;
		public Dictionary<Hero, HeroMetric> heroMetrics = new Dictionary<Hero, HeroMetric>();
		public DuelManager.DuelResult result;
	}

	/// <summary>
	/// Target number of duels to record. Set to 3, the file is written after the third result.
	/// </summary>
	public int Counts;

	private SessionMetric currentSession;
	private List<SessionMetric> sessions;

	void Start() {
		if (Counts > 0) {
			// The list exists only when Counts is positive, and only then can currentSession be
			// set, so Restart can add to it.
			sessions = new List<SessionMetric>();	
		}
	}

	void FixedUpdate() {
		if (currentSession != null) {
			currentSession.counter += 1;
		}
	}

	public void InitiateDuel() {
		if (Counts > 0) {
			Hero.targetFPS = 120;
			currentSession = new SessionMetric();

			foreach (var hero in BanditsSingleton<DuelManager>.Instance.mainTeam.Heroes) {
				var metric = new HeroMetric();
				// The baseline health is MaxHealth at tick 0, because the counter is new.
				metric.healthChange[currentSession.counter] = hero.MaxHealth;
				currentSession.heroMetrics[hero] = metric;
			}

			foreach (var hero in BanditsSingleton<DuelManager>.Instance.opponentTeam.Heroes) {
				var metric = new HeroMetric();
				metric.healthChange[currentSession.counter] = hero.MaxHealth;
				currentSession.heroMetrics[hero] = metric;
			}
		}
	}

	public void HealthChange(Hero hero, int newHealth) {
		if (currentSession != null) {
			// The hero must have been registered in InitiateDuel, or the dictionary lookup throws.
			currentSession.heroMetrics[hero].healthChange[currentSession.counter] = newHealth;
		}
	}

	public void AddBuff(Hero hero, BaseEffect buff) {
		if (currentSession != null) {
			currentSession.heroMetrics[hero].buffs.Add(buff.ToString());
		}
	}

	public void AddDebuff(Hero hero, BaseEffect debuff) {
		if (currentSession != null) {
			currentSession.heroMetrics[hero].debuffs.Add(debuff.ToString());
		}
	}

	public void DuelResult(DuelManager.DuelResult result) {
		if (currentSession != null) {
			currentSession.result = result;
			Restart();
		}

	}

	private void Restart() {
		if (currentSession != null) {
			sessions.Add(currentSession);
			currentSession = null;
			if (sessions.Count < Counts) {
				// Opens the next session for the current team heroes before the DuelManager
				// restarts the duel and clears its result.
				InitiateDuel();
				BanditsSingleton<DuelManager>.Instance.Restart(true);
				BanditsSingleton<DuelManager>.Instance.ResetDuelResult();
			} else {
				var sb = new StringBuilder();
				int sessionCount = 0;
				foreach(var session in sessions) {
					var sessionRecord = "session," + sessionCount.ToString() + "," + session.result.ToString() + Environment.NewLine;
					sessionCount += 1;
					sb.Append(sessionRecord);
					foreach (var heroMetric in session.heroMetrics) {
						var hero = heroMetric.Key;
						var metric = heroMetric.Value;

						// Each hero is written as four rows: a description, then buffs, debuffs
						// and time. The time and health rows line up by column, one pair per
						// recorded tick.
						var heroDesc = hero.CurrentTeam.Position.ToString() + "," + hero.CurrentLane.ToString() + "," + hero.HeroClass.ToString() + "," + hero.HeroTier.ToString() + "," + hero.DuelProfile.HeroProfile.HeroLevel.ToString() + Environment.NewLine;
						sb.Append(heroDesc);

						var buffs = "buff";
						foreach (var buffDesc in metric.buffs) {
							buffs = buffs + "," + buffDesc;
						}
						buffs += Environment.NewLine;
						sb.Append(buffs);

						var debuffs = "debuff";
						foreach (var buffDesc in metric.debuffs) {
							debuffs = debuffs + "," + buffDesc;
						}
						debuffs += Environment.NewLine;
						sb.Append(debuffs);

						var time = "time";
						var health = "health";
						foreach (var healthChange in metric.healthChange) {
							time = time + "," + healthChange.Key.ToString();
							health = health + "," + healthChange.Value.ToString();
						}
						time += Environment.NewLine;
						health += Environment.NewLine;

						sb.Append(time);
						sb.Append(health);
					}
				}

				// Any earlier report is replaced, so only the latest run of Counts duels is kept.
				System.IO.File.Delete(Application.persistentDataPath + "/duelMetric.txt");

				System.IO.File.WriteAllText(Application.persistentDataPath + "/duelMetric.txt", sb.ToString());
			}
		}
	}
}
