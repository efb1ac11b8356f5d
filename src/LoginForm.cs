/*
 * Swaps a login screen between its start panel and its input fields, recording whether sign-up or
 * login was chosen; each click handler sets the state before calling ToggleStart.
 */
using UnityEngine;

public class LoginForm : BanditsBehaviour
{
    private enum State
    {
        None,
        SignUp,
        Login,
    }

    public GameObject fields;
    public GameObject start;

    public tk2dUITextInput usernameObject;
    public tk2dUITextInput passwordObject;

    private State state = State.None;

    void Start()
    {
        ToggleStart(true);
    }

    private void HandleSignUpClick()
    {
        state = State.SignUp;
        ToggleStart(false);
    }

    private void HandleLoginClick()
    {
        state = State.Login;
        ToggleStart(false);
    }

    private void HandleBackClick()
    {
        state = State.None;
        ToggleStart(true);
    }

    private void HandleDoneClick()
    {
       
    }

    /// <summary>
    /// Gives the two objects opposite flags: true passes false to fields and true to start.
    /// </summary>
    private void ToggleStart(bool toggle)
    {
        GeneralUtils.ToggleGameObject(fields, !toggle);
        GeneralUtils.ToggleGameObject(start, toggle);
    }
}
