using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's objects that stories can point at by name (registered by AddAsInteract).
/// </summary>
public class InteractDelegate : BanditsSceneSingleton<InteractDelegate>
{
    private readonly List<GameObject> interacts = new List<GameObject>();

    public void AddInteract(GameObject interact)
    {
        if (!interacts.Contains(interact))
        {
            interacts.Add(interact);
        }
    }

    public GameObject FindInteract(string interactName)
    {
        interacts.RemoveAll(x => x == null);

        return interacts.Find(x => x.name == interactName);
    }
}
