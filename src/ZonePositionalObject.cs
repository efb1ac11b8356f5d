/*
 * Base for zone objects placed in the world: load copies the profile's position and scale onto the
 * transform, and save copies them back after the base class saves.
 */
using UnityEngine;

public abstract class ZonePositionalObject : ZoneObject
{
	[System.Serializable]
	public class ZonePositionalObjectProfile : ZoneObjectProfile 
	{
		public Vector3 Position;
		/// <summary>
		/// Defaults to unit scale, so a profile that never set it loads at normal size.
		/// </summary>
		public Vector3 Scale = Vector3.one;
	}

	#region Zone Object
	
	public override bool Load (ZoneObject.ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
	{
		bool baseLoaded = base.Load(zoneObjectProfile, zoneContainer);

		if (zoneObjectProfile is ZonePositionalObjectProfile)
		{
			ZonePositionalObjectProfile profileData = zoneObjectProfile as ZonePositionalObjectProfile;

			this.transform.position = profileData.Position;
			this.transform.localScale = profileData.Scale;

			return baseLoaded;
		}
		
		return false;
	}
	
	public override void Save (ZoneObject.ZoneObjectProfile zoneObjectProfile)
	{
		base.Save(zoneObjectProfile);
		
		ZonePositionalObjectProfile profileData = zoneObjectProfile as ZonePositionalObjectProfile;

		profileData.Position = this.transform.position;
		profileData.Scale = this.transform.localScale;
	}

	#endregion
}
