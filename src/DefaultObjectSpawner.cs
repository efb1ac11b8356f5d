/*
 * Concrete spawner that binds BaseObjectSpawner to itself and adds no members.
 */
using UnityEngine;

public class DefaultObjectSpawner : BaseObjectSpawner<DefaultObjectSpawner>
{
}
