using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The dark layer behind menus and popups. Each opener pushes the state it wants (shown, hidden, menu) and
/// pops it on close; the newest state shows, and a tap on it runs that state's callback.
/// </summary>
public class Backdrop : BanditsSingleton<Backdrop>
{
    #region Public Enums
    public enum StateType
    {
        Show,
        Hide,
        Menu,
    }
    #endregion

    #region Nested Classes
    private class State
    {
        public StateType Type;
        public float Z;
        public int Layer;
        public Action OnClick;
    }
    #endregion

    #region Public Members
    public tk2dSprite Sprite;
    #endregion

    #region Private Members
    private readonly List<State> states = new List<State>();
    #endregion

    #region Public Properties
    public StateType CurrentState
    {
        get { return (states.Count > 0) ? states[states.Count - 1].Type : StateType.Hide; }
    }

    public int StateCount
    {
        get { return states.Count; }
    }
    #endregion

    #region Public Methods
    public void PushState(StateType type, float z, int layer, Action onClick = null)
    {
        states.Add(new State() { Type = type, Z = z, Layer = layer, OnClick = onClick });
        Refresh();
    }

    public void PopState()
    {
        if (states.Count > 0)
        {
            states.RemoveAt(states.Count - 1);
        }

        Refresh();
    }

    /// <summary>
    /// Does what a tap on the backdrop does.
    /// </summary>
    public void HandleClick()
    {
        if (states.Count > 0 && states[states.Count - 1].OnClick != null)
        {
            states[states.Count - 1].OnClick();
        }
    }
    #endregion

    #region Private Methods
    private void Refresh()
    {
        bool show = states.Count > 0 && CurrentState != StateType.Hide;
        if (Sprite != null)
        {
            Sprite.gameObject.SetActive(show);
        }

        if (states.Count > 0)
        {
            State top = states[states.Count - 1];
            transform.position = new Vector3(transform.position.x, transform.position.y, top.Z);
            gameObject.layer = top.Layer;
        }
    }
    #endregion
}
