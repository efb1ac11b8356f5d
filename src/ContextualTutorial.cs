using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The tutorial hints of a building or menu: each hint is a story (a PlayMaker FSM) that is sent its state
/// when the player reaches it, unless the player has completed that tutorial already.
/// </summary>
public class ContextualTutorial : BanditsBehaviour
{
    [System.Serializable]
    public class Tutorial
    {
        public string Name;
        public PlayMakerFSM fsm;
    }

    public List<Tutorial> Tutorials = new List<Tutorial>();

    /// <summary>
    /// Starts the hint for the state (a rank, or a named step).
    /// </summary>
    public void Activate(int state)
    {
        Activate(state.ToString());
    }

    public void Activate(string state)
    {
        foreach (Tutorial tutorial in Tutorials)
        {
            if (tutorial.fsm == null || BanditsSingleton<PlayerManager>.Instance.IsContextualTutorialCompleted(tutorial.Name))
            {
                continue;
            }

            BanditsSingleton<PlayerManager>.Instance.ActivateContextualTutorial(tutorial.Name, true);
            tutorial.fsm.SendEvent(state);
        }
    }
}
