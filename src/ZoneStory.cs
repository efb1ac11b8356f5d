/*
 * Zone object for a story: load parents it under the zone's stories container, keeping its world
 * position, and AssignFSM attaches a PlayMaker state machine and hands it to the Story component
 * found here or in children.
 */
using UnityEngine;

public class ZoneStory : ZoneObject
{
	[System.Serializable]
	public class ZoneStoryProfile : ZoneObjectProfile 
	{
	}

	#region Zone Object
	
	public override bool Load (ZoneObject.ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
	{
		bool baseLoaded = base.Load(zoneObjectProfile, zoneContainer);

		if (zoneObjectProfile is ZoneStoryProfile)
		{
		    this.transform.SetParent(zoneContainer.StoriesContainer.transform, true);

	        return baseLoaded;
        }
		
		return false;
	}
	
	public override void Save (ZoneObject.ZoneObjectProfile zoneObjectProfile)
	{
		base.Save(zoneObjectProfile);
	}

    #endregion

    public void AssignFSM (PlayMakerFSM fsm)
    {
        // Passing false keeps the state machine's local coordinates, so it sits relative to this
        // object.
        fsm.transform.SetParent(this.transform, false);

        fsm.name = "FSM" + gameObject.name;

        Story story = GetComponentInChildren<Story>();

        story.Fsm = fsm;
    }
}
