/*
 * Counts presses on a list of tk2d interface items into the shared CameraDrag EnableInput counter:
 * each press raises it by one and each release lowers it by one. Items added after Start must go
 * through AddInterfaceItem to get both handlers, and OnDestroy unhooks every item in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraDragFilter : MonoBehaviour
{
    #region Public Fields

    public List<tk2dUIItem> interfaceItems = new List<tk2dUIItem> ();

    #endregion

    #region Unity Methods

    private void Start ()
    {
        foreach (tk2dUIItem item in interfaceItems)
        {
            item.OnDown += OnDown;
            item.OnRelease += OnRelease;
        }
    }

    private void OnDestroy ()
    {
        foreach (tk2dUIItem item in interfaceItems)
        {
            item.OnDown -= OnDown;
            item.OnRelease -= OnRelease;
        }
    }

    #endregion

    #region Private Methods

    private void OnDown ()
    {
        BanditsSingleton<CameraDrag>.Instance.EnableInput ++;
    }

    private void OnRelease ()
    {
        BanditsSingleton<CameraDrag>.Instance.EnableInput --;
    }

    #endregion

    #region Public Methods

    public void AddInterfaceItem (tk2dUIItem item)
    {
        interfaceItems.Add (item);
        item.OnDown += OnDown;
        item.OnRelease += OnRelease;
    }

    #endregion
}
