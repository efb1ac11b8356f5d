using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes copies of the scene's template objects (effects, bullets, particles) by name. The templates are the
/// spawner's children, or the objects listed in Templates.
/// </summary>
public class BaseObjectSpawner<T> : BanditsSceneSingleton<T> where T : BaseObjectSpawner<T>
{
    #region Public Members
    public List<GameObject> Templates = new List<GameObject>();
    #endregion

    #region Public Methods
    public GameObject CloneForName(string objectName)
    {
        GameObject template = Templates.Find(x => x != null && x.name == objectName);
        if (template == null)
        {
            Transform child = transform.Find(objectName);
            template = (child != null) ? child.gameObject : null;
        }

        if (template == null)
        {
            DisableLogging.Logger.LogError(GetType().Name + "::CloneForName(string): No template named " + objectName + ".");
            return null;
        }

        GameObject clone = (GameObject)Instantiate(template);
        clone.name = objectName;
        clone.transform.SetParent(transform, true);
        clone.SetActive(true);

        return clone;
    }
    #endregion
}
