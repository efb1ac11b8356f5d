using UnityEngine;
using System.Collections.Generic;

public class BaseObjectSpawner<T> : BanditsSceneSingleton<T> where T : BaseObjectSpawner<T>
{
}
