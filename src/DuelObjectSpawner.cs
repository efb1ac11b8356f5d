/*
 * A DuelObjectSpawner type that gets all its behaviour from BaseObjectSpawner.
 */
using UnityEngine;

public class DuelObjectSpawner : BaseObjectSpawner<DuelObjectSpawner> {
}
