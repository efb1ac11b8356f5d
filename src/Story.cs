/*
 * Marks a GameObject as a story driven by a PlayMaker FSM. On Awake it registers itself with the
 * default or the duel story delegate, as chosen by StoryType.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class Story : BanditsBehaviour 
{
    public PlayMakerFSM Fsm;

    public Type StoryType = Type.Default;

    public bool Tutorial;

    public enum Type
    {
        Default = 0,
        Duel
    }

    void Awake()
    {
        if (this.StoryType == Type.Default)
        {
            BanditsSingleton<DefaultStoryDelegate>.Instance.AddStory(this);
        }
        else if (this.StoryType == Type.Duel)
        {
            BanditsSingleton<DuelStoryDelegate>.Instance.AddStory(this);
        }
    }
}
