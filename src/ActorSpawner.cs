using UnityEngine;

/// <summary>
/// Makes actors: a character, a mount, or a character riding a mount, with their animations spawned from
/// their assets.
/// </summary>
public class ActorSpawner : BanditsSceneSingleton<ActorSpawner>
{
    #region Public Methods
    public Actor SpawnActor(string character, string characterSkin, string mount, string mountSkin, string characterAnimation, string mountAnimation, GameObject parent, MapObject mapObject)
    {
        Actor actor = CreateActor(parent);

        if (!string.IsNullOrEmpty(character))
        {
            actor.CharacterAnimation = CreatePart<CharacterAnimation>(actor, "Character");
            actor.CharacterAnimation.SpawnCharacterAnimation(character, characterSkin, characterAnimation);
        }

        if (!string.IsNullOrEmpty(mount))
        {
            actor.MountAnimation = CreatePart<MountAnimation>(actor, "Mount");
            actor.MountAnimation.SpawnAnimation(mount, mountSkin);
            actor.MountAnimation.ChangeAnimation(mountAnimation, true);
        }

        actor.ActorType = (actor.CharacterAnimation != null && actor.MountAnimation != null) ? Actor.Type.Both
            : (actor.MountAnimation != null) ? Actor.Type.Mount : Actor.Type.Character;
        actor.IdleAnimationName = characterAnimation;

        return actor;
    }

    public Actor SpawnHero(string heroClass, CharacterDataManager.Tier heroTier, string mount, string mountSkin, GameObject parent, MapObject mapObject)
    {
        Actor actor = CreateActor(parent);

        actor.CharacterAnimation = CreatePart<CharacterAnimation>(actor, "Character");
        actor.CharacterAnimation.SpawnHeroAnimation(heroClass, heroTier, "idle");

        if (!string.IsNullOrEmpty(mount))
        {
            actor.MountAnimation = CreatePart<MountAnimation>(actor, "Mount");
            actor.MountAnimation.SpawnAnimation(mount, mountSkin);
        }

        actor.ActorType = (actor.MountAnimation != null) ? Actor.Type.Both : Actor.Type.Character;
        actor.IdleAnimationName = "idle";

        return actor;
    }

    /// <summary>
    /// Spawns an actor that stands on the map grid on its own (with its own MapObject).
    /// </summary>
    public Actor SpawnActorWithMapObject(string character, string characterSkin, string mount, string mountSkin, string characterAnimation, string mountAnimation, GameObject parent = null)
    {
        Actor actor = SpawnActor(character, characterSkin, mount, mountSkin, characterAnimation, mountAnimation, parent, null);
        MapObject mapObject = actor.gameObject.AddComponent<MapObject>();
        mapObject.ObjectType = MapObject.Type.Actor;
        mapObject.Width = mapObject.Height = 1;

        return actor;
    }
    #endregion

    #region Private Methods
    private static Actor CreateActor(GameObject parent)
    {
        GameObject actorObject = new GameObject("Actor");
        if (parent != null)
        {
            actorObject.transform.SetParent(parent.transform, false);
        }

        return actorObject.AddComponent<Actor>();
    }

    private static T CreatePart<T>(Actor actor, string partName) where T : Component
    {
        GameObject part = new GameObject(partName);
        part.transform.SetParent(actor.transform, false);

        return part.AddComponent<T>();
    }
    #endregion
}
