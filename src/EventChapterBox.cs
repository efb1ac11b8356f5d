/*
 * Displays one event chapter as a box. Awake looks up the child renderer, sprite and text meshes
 * by fixed hierarchy paths. SetData then fills the title and description, and it picks the circle
 * sprite and which timer shows from the given state. Remaining time is measured against the game
 * manager's current time.
 */
using UnityEngine;

public class EventChapterBox : BanditsBehaviour
{
    public enum State
    {
        Complete,
        Locked,
        Active
    }

    private Renderer box;
    private tk2dSprite circle;

    private TMPro.TextMeshPro title;
    private TMPro.TextMeshPro description;

    private TMPro.TextMeshPro defaultTimer;
    private TMPro.TextMeshPro activeTimer;

    private void Awake() {
        this.AssignComponents();
    }
    /// <summary>
    /// Each lookup runs only while its field is still null, so calling this again keeps references
    /// already found; a renamed child in the hierarchy leaves that field null.
    /// </summary>
    private void AssignComponents() {
        if (this.box == null) {
            this.box = GeneralUtils.FindComponentInChild<Renderer>(this.gameObject, "Background");
        }
        if (this.circle == null) {
            this.circle = GeneralUtils.FindComponentInChild<tk2dSprite>(this.gameObject, "Background/Content/Anchor/Circle");
        }

        if (this.title == null) {
            this.title = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(this.gameObject, "Background/Content/Anchor/Title");
        }
        if (this.description == null) {
            this.description = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(this.gameObject, "Background/Content/Anchor/Description");
        }

        if (this.defaultTimer == null) {
            this.defaultTimer = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(this.gameObject, "Background/Content/Anchor/TimerDefault");
        }
        if (this.activeTimer == null) {
            this.activeTimer = GeneralUtils.FindComponentInChild<TMPro.TextMeshPro>(this.gameObject, "Background/Content/Anchor/TimerActive");
        }
    }

    /// <summary>
    /// Awake must have run first, because every field is used here without a null check.
    /// </summary>
    public void SetData(EventDataManager.ChapterData chapterData, State currentState, bool isCurrent) {
        int currentTime = BanditsSingleton<GameManager>.Instance.CurrentTime;

        // build the title text.
        this.title.text = BanditsUtils.ParseStringParam(BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get("Town/EventChapterName"), "chapter", chapterData.Chapter.ToString()), "name", chapterData.LocalizedName);

        // descrition can just get set.
        this.description.text = chapterData.LocalizedDescription;

        // toggle is current
        this.ToggleCurrent(isCurrent);

        // and set up the timer.
        this.activeTimer.gameObject.SetActive(false);
        // Both timers are hidden first so that only the one picked below stays visible; a state
        // outside the three cases leaves both hidden.
        this.defaultTimer.gameObject.SetActive(false);
        switch(currentState) {
            case State.Complete:
                this.circle.SetSprite("circleLTEComplete");
                this.defaultTimer.gameObject.SetActive(true);
                this.defaultTimer.text = I2.Loc.ScriptLocalization.Get("Other/Completed");
                break;
            case State.Locked:
                this.circle.SetSprite("circleLTELocked");
                this.defaultTimer.gameObject.SetActive(true);
                // Locked chapters count down to the start, for example StartTime 5000 and current
                // time 1400 pass 3600 to the hours-rounded formatter.
                this.defaultTimer.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get("Town/EventChapterLockedTimerSized"), "time", BanditsUtils.ConvertToBanditsTime(chapterData.StartTime - currentTime, BanditsUtils.RoundType.Hours, false));
                break;
            case State.Active:
                this.circle.SetSprite("circleLTEActive");
                this.activeTimer.gameObject.SetActive(true);
                // Active chapters count down to the end, StartTime plus Length, for example 5000 +
                // 7200 - 9000 leaves 3200.
                this.activeTimer.text = BanditsUtils.ParseStringParam(I2.Loc.ScriptLocalization.Get("Town/EventChapterActiveTimerSized"), "time", BanditsUtils.ConvertToBanditsTime((chapterData.StartTime + chapterData.Length) - currentTime, BanditsUtils.RoundType.Hours, false));
                break;
        }
    }

    /// <summary>
    /// The background renderer and description show only for the current chapter, so other boxes
    /// display just title, circle and timer.
    /// </summary>
    private void ToggleCurrent(bool toggle) {
        this.box.enabled = toggle;
        this.description.gameObject.SetActive(toggle);
    }
}
