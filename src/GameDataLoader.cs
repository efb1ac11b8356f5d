/*
 * A singleton component whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class GameDataLoader : BanditsSingleton<GameDataLoader> {

	void Start () {
	}
	
	void Update () {
	
	}
}
