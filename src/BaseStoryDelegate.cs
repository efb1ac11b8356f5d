/*
 * Keeps a list of the Story components passed to AddStory and sends setup, start and continue
 * requests to them. A request by number or by name always ends in BeginStory. BeginStory finds the
 * story whose GameObject name matches and fires the event of the same name on its PlayMaker FSM.
 * Tutorial stories are skipped while DebugProfile's UseTutorial is false.
 */
using System.Collections.Generic;
using System;

public abstract class BaseStoryDelegate<T> : BanditsSceneSingleton<T> where T : BaseStoryDelegate<T> 
{
    private List<Story> sceneStories= new List<Story>();

    protected BaseStoryDelegate()
    {
    }
    
    protected override void Init() 
    {
        base.Init();
    }

    public void AddStory(Story story)
    {
        this.sceneStories.Add(story);
    }

    //Story1, Story2, Story3
    public void SetupStory(int storyKey)
    {
        // A key of 2 becomes "Story2", so a numbered lookup finds only a GameObject named exactly
        // that.
        this.SetupStory("Story" + storyKey.ToString());
    }

    //Story1, Story2, Story3
    public void StartStory(int storyKey)
    {
        this.StartStory("Story" + storyKey.ToString());
    }

    //Story1, Story2, Story3
    public void ContinueStory(int storyKey)
    {
        this.ContinueStory("Story" + storyKey.ToString());
    }

    public void SetupStory(string storyName)
    {
        if(String.IsNullOrEmpty(storyName))
            return;

        this.BeginStory(storyName, "SetupStory");
    }

    public void StartStory(string storyName)
    {
        if(String.IsNullOrEmpty(storyName))
            return;

        this.BeginStory(storyName, "StartStory");
    }

    public void ContinueStory(string storyName)
    {
        if(String.IsNullOrEmpty(storyName))
            return;

        this.BeginStory(storyName, "ContinueStory");
    }

    private void BeginStory(string storyKey, string eventKey)
    {
        // Find returns the first match, so with duplicate names only the earliest-added story gets
        // the event. No match gives null, and the request is dropped.
        Story story = this.sceneStories.Find(x => x.gameObject.name.Equals(storyKey));

        if(story == null)
            return;

        if((BanditsSingleton<DebugProfile>.Instance.UseTutorial == false)&&(story.Tutorial == true))
            return;

        story.Fsm.Fsm.Event(eventKey);
    }
}
