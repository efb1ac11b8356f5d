/*
 * Loads the player's marker in a zone: a player profile parents the object under the zone's player
 * container and restores its facing, and in play mode a hero actor is spawned under it and it
 * becomes the zone leader. Save writes the facing back after the base class saves.
 */
using UnityEngine;

public class ZonePlayer : ZoneActor
{
	[System.Serializable]
	public class ZonePlayerProfile : ZoneActorProfile 
	{
	}

	public Actor.Direction Direction;
	
	#region Zone Object
	
	public override bool Load (ZoneObject.ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
	{
		bool baseLoaded = base.Load(zoneObjectProfile, zoneContainer);

		// Only a player profile goes on; any other profile returns false even if the base load
		// succeeded.
		if (zoneObjectProfile is ZonePlayerProfile)
		{
			Unload();
			
			ZonePlayerProfile profileData = zoneObjectProfile as ZonePlayerProfile;

			this.transform.SetParent(zoneContainer.PlayerContainer.transform, true);

			Direction = profileData.Direction;

			if (Application.isPlaying)
			{
				HeroProfile playerHeroProfile = null;
				
				// Picks the first attacker profile that passes validation; the break skips the
				// rest.
				foreach (HeroProfile profile in BanditsSingleton<PlayerManager>.Instance.ProfileData.Attackers)
				{
					if (!BanditsUtils.ValidHeroProfile(profile))
					{
						continue;
					}
					
					playerHeroProfile = profile;

					break;
				}
				
				Actor newActor;

				// A positive mount ID means a mount is equipped: its name from the mount list is
				// passed to the spawner as given and lowercased, and the actor is typed Both.
				if (BanditsSingleton<PlayerManager>.Instance.EquipMount > 0)
				{
					string mountClass = BanditsSingleton<MountDataManager>.Instance.GameMounts.Find(x => x.ID == BanditsSingleton<PlayerManager>.Instance.EquipMount).Name;
					newActor = BanditsSingleton<ActorSpawner>.Instance.SpawnHero(playerHeroProfile.HeroClass, playerHeroProfile.HeroTier, mountClass, mountClass.ToLower(), this.gameObject, mapObject);
					newActor.ActorType = Actor.Type.Both;
				}
				else
				{
					newActor = BanditsSingleton<ActorSpawner>.Instance.SpawnHero(playerHeroProfile.HeroClass, playerHeroProfile.HeroTier, null, null, this.gameObject, mapObject);
					newActor.ActorType = Actor.Type.Character;
				}
				
				newActor.FaceDirection(this.Direction);
				
				// Later code reads the leader to find the actor that digs.
				BanditsSingleton<ZoneManager>.Instance.Leader = this;
			}

			return baseLoaded;
		}
		
		return false;
	}
	
	public override void Save (ZoneObject.ZoneObjectProfile zoneObjectProfile)
	{
		base.Save(zoneObjectProfile);
		
		ZonePlayerProfile profileData = zoneObjectProfile as ZonePlayerProfile;

		profileData.Direction = Direction;
	}

	#endregion
}
