/*
 * When its parent's encounter is a duel, makes that encounter's actor object fully transparent at
 * start.
 */
using UnityEngine;

public class ZoneGhost : BanditsBehaviour
{
    void Start()
    {
        ZoneEncounter encounter = transform.parent.GetComponent<ZoneEncounter>();
        if (encounter.Encounter == ZoneEncounter.EncounterType.Duel)
        {
            GeneralUtils.SetAlpha(encounter.ActorObject, 0.0f, true);
        }
    }
}
