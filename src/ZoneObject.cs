/*
 * Base for zone objects that copy a name and file reference between their GameObject and a
 * serializable profile; subclasses extend Load and Save.
 */
using UnityEngine;

[ExecuteInEditMode]
[SelectionBase]
public abstract class ZoneObject : BanditsBehaviour
{
    [System.Serializable]
    public abstract class ZoneObjectProfile
    {
        public string Name;
        public string File; //special file for unity assets link
    }

    public string File;

    public virtual bool Load(ZoneObjectProfile zoneObjectProfile, ZoneContainer zoneContainer)
    {
        gameObject.name = zoneObjectProfile.Name;
        File = zoneObjectProfile.File;

        return true;
    }

    public virtual void Save(ZoneObjectProfile zoneObjectProfile)
    {
        zoneObjectProfile.Name = gameObject.name;
        // An empty File falls back to the object's name when saved.
        if(string.IsNullOrEmpty(File))
            zoneObjectProfile.File = gameObject.name;
        else
            zoneObjectProfile.File = File;
    }
}
