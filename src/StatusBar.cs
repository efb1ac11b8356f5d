/*
 * Queues one hero's duel events (effect add, remove, modify and miss; general messages; health
 * changes) and plays them one at a time as floating notifications and a row of status icons.
 * Callers enqueue actions into currentQueue and close it with FinishStatusQueue, which moves it to
 * the actionQueues list. PlayStatusQueue then releases a finished queue, and only the queue at
 * index 0 plays. PlayNextAction dequeues from that head queue. Visible actions start a 0.6 second
 * countdown that Update runs down before the next action, while skipped actions recurse at once.
 * Icons are laid out left to right by width and laid out again when one is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusBar : MonoBehaviour
{
    public enum ActionType
    {
        Add,
        Remove,
        Modify,
        Miss,
        Status
    }

    /// <summary>
    /// Empty base so all three action kinds can share one Queue; PlayNextAction tells them apart
    /// with type checks.
    /// </summary>
    public abstract class Action
    {

    }

    public class HealthAction : Action
    {
        public HealthAction(Hero.HealthModifierData healthData)
        {
            HealthData = healthData;
        }

        public Hero.HealthModifierData HealthData { get; private set; }
    }

    public class StatusAction : Action
    {
        public StatusAction(ActionType type, BaseEffect effect)
        {
            Type = type;
            Original = effect;
            // Clone is taken at enqueue time and only its Icon is read; notifications, icons and
            // icon lookups all use Original.
            Clone = effect.Clone() as BaseEffect;
        }

        public ActionType Type { get; private set; }
        public BaseEffect Original { get; private set; }
        public BaseEffect Clone { get; private set; }
    }

    public class GeneralAction : Action
    {
        public GeneralAction(ActionType type)
        {
            Type = type;
        }

        /// <summary>
        /// Only this constructor sets Text; the one-argument form leaves it null.
        /// </summary>
        public GeneralAction(ActionType type, string text)
        {
            Type = type;
            Text = text;
        }

        public ActionType Type {get; private set;}
        public string Text { get; private set; }
    }

    private class ActionQueue
    {
        /// <summary>
        /// A queue is Inactive after FinishStatusQueue, Pending once PlayStatusQueue picks it, and
        /// Running once it reaches index 0 and starts playing.
        /// </summary>
        public enum State
        {
            Inactive,
            Pending,
            Running
        }

        public ActionQueue()
        {
            Queue = new Queue<Action>();
            CurrentState = State.Inactive;
        }

        public Queue<Action> Queue { get; private set; }
        public State CurrentState { get; set; }
    }

    /// <summary>
    /// Seconds between visible actions, counted down in Update.
    /// </summary>
    private const float NextActionDelay = 0.6f;
    /// <summary>
    /// Zero spacing makes neighbouring icons touch edge to edge.
    /// </summary>
    private const float StatusSpacing = 0f;

    public GameObject NotificationTemplate;
    public StatusIcon StatusIconTemplate;

    private Hero statusHero;

    /// <summary>
    /// Notifications are created here and played at once; played ones move to oldNotifications
    /// until their OnNotifyComplete or Clear destroys them.
    /// </summary>
    private List<DuelNotification> duelNotifications = new List<DuelNotification>();
    private List<DuelNotification> oldNotifications = new List<DuelNotification>();


    /// <summary>
    /// currentQueue gathers actions until FinishStatusQueue; actionQueues is first-in first-out and
    /// only index 0 ever plays.
    /// </summary>
    private ActionQueue currentQueue;
    private List<ActionQueue> actionQueues = new List<ActionQueue>();
    /// <summary>
    /// A value above zero means a countdown is running.
    /// </summary>
    private float currentTime;

    public List<StatusIcon> StatusIcons { get; private set; }

    private static Vector3 NotificationPosition = new Vector3(0, 40f, -100f);

    private void Awake()
    {
        StatusIcons = new List<StatusIcon>();
    }

    private void Update()
    {
        // Example: currentTime 0.6 with 0.25 second frames gives 0.35, then 0.10, then -0.15,
        // which is clamped to 0 and plays the next action on the third frame.
        if (currentTime > 0)
        {
            currentTime -= Time.deltaTime;
            if (currentTime < 0)
            {
                currentTime = 0;
                PlayNextAction();
            }
        }
    }

    public void SetData(Hero hero)
    {
        this.statusHero = hero;

        CharacterDataManager.ClassData classData = BanditsSingleton<CharacterDataManager>.Instance.FindClass(statusHero.DuelProfile.HeroProfile.HeroClass);

        // Faction
        const float NoFactionX = -22f;
        const float FactionX = -35f;

        // True for a faction of None or NPC, which picks -22; any other faction gives -35.
        var isFaction = (classData.Faction == CharacterDataManager.Faction.None || classData.Faction == CharacterDataManager.Faction.NPC);

        this.transform.SetLocalX(isFaction == true ? NoFactionX : FactionX);
    }

    public void AddEffect(BaseEffect effect)
    {
        Action action = new StatusAction(ActionType.Add, effect);

        // Each enqueue method creates currentQueue on first use, so actions pile up until
        // FinishStatusQueue.
        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void RemoveEffect(BaseEffect effect)
    {
        Action action = new StatusAction(ActionType.Remove, effect);

        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void ModifyEffect(BaseEffect effect)
    {
        Action action = new StatusAction(ActionType.Modify, effect);

        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void MissEffect(BaseEffect effect)
    {
        Action action = new StatusAction(ActionType.Miss, effect);

        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void MissGeneral()
    {
        Action action = new GeneralAction(ActionType.Miss);

        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void ModifyGeneral(string text)
    {
        Action action = new GeneralAction(ActionType.Modify, text);

        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void AddHealthNoficiation(Hero.HealthModifierData healthData)
    {
        Action action = new HealthAction(healthData);

        if (currentQueue == null)
        {
            currentQueue = new ActionQueue();
        }

        currentQueue.Queue.Enqueue(action);
    }

    public void FinishStatusQueue()
    {
        // With nothing enqueued there is nothing to finish, so an empty queue never enters
        // actionQueues.
        if (currentQueue == null)
        {
            return;
        }
        
        actionQueues.Add(currentQueue);
        currentQueue = null;
    }

    public void PlayStatusQueue()
    {
        if (actionQueues.Count > 0)
        {
            // Only the first Inactive queue becomes Pending, so each call releases exactly one
            // finished queue.
            foreach (var queue in actionQueues)
            {
                if (queue.CurrentState == ActionQueue.State.Inactive)
                {
                    queue.CurrentState = ActionQueue.State.Pending;
                    break;
                }
            }

            // This starts nothing if the head queue is already Running, which keeps going on its
            // own timer, or if the released queue is not yet at index 0.
            PlayNextQueue();
        }
    }

    /// <summary>
    /// Drops unfinished actions but leaves finished and playing queues alone.
    /// </summary>
    public void ClearCurrent()
    {
        this.currentQueue = null;
    }

    public void Clear()
    {
        // currentTime is not reset; a running countdown then calls PlayNextAction, which returns
        // because actionQueues is empty.
        currentQueue = null;
        actionQueues.Clear();

        // StatusIcons is not cleared here; icons leave it through RemoveIcon when their OnDestroy
        // event fires.
        foreach (var statusIcon in StatusIcons)
        {
            statusIcon.TweenRemove();
        }

        duelNotifications.Clear();

        // Played notifications still on screen are destroyed; the unplayed list is only emptied.
        foreach (var oldNotification in oldNotifications)
        {
            Destroy(oldNotification.gameObject);
        }

        oldNotifications.Clear();
    }

    private DuelNotification CloneNotificationTemplate()
    {
        GameObject notificationObject = GameObject.Instantiate(NotificationTemplate);
        notificationObject.SetActive(true);
        // Parenting to the hero makes the notification follow the hero, and localPosition is set
        // after parenting because assigning parent keeps the world position.
        notificationObject.transform.parent = statusHero.transform;
        notificationObject.transform.localPosition = NotificationPosition;

        DuelNotification notification = notificationObject.GetComponent<DuelNotification>();

        return notification;
    }

    private void PlayNextQueue()
    {
        // Only a Pending head starts; an Inactive head waits for PlayStatusQueue.
        if (actionQueues.Count > 0 && actionQueues[0].CurrentState == ActionQueue.State.Pending)
        {
            actionQueues[0].CurrentState = ActionQueue.State.Running;
            PlayNextAction();
        }
    }

    public void PlayNextAction()
    {
        if (actionQueues.Count == 0)
        {
            return;
        }

        // An exhausted head queue is removed and the next one is tried; if that one is still
        // Inactive, playback stops until PlayStatusQueue.
        if (actionQueues[0].Queue.Count == 0)
        {
            actionQueues.RemoveAt(0);
            PlayNextQueue();
            return;
        }

        Action action = actionQueues[0].Queue.Dequeue();

        if (action is HealthAction)
        {
            HealthAction healthAction = action as HealthAction;

            DuelNotification notification = CloneNotificationTemplate();

            notification.SetData(healthAction.HealthData);
            notification.OnNotifyComplete += CleanUpOldNotification;

            duelNotifications.Add(notification);

            PlayNextNotification();

            ScheduleNextAction();
        }
        else if (action is GeneralAction)
        {
            GeneralAction generalAction = action as GeneralAction;
            DuelNotification notification = CloneNotificationTemplate();

            notification.SetData(generalAction);
            notification.OnNotifyComplete += CleanUpOldNotification;

            duelNotifications.Add(notification);

            PlayNextNotification();

            ScheduleNextAction();
        }
        else if (action is StatusAction)
        {
            StatusAction statusAction = action as StatusAction;

            // Effects without an icon are skipped at once with no notification or delay, so a run
            // of them is consumed in one call.
            if (string.IsNullOrEmpty(statusAction.Clone.Icon))
            {
                PlayNextAction();
                return;
            }

            if (statusAction.Type == ActionType.Add)
            {
                DuelNotification notification = CloneNotificationTemplate();

                notification.SetData(statusAction.Original, statusAction);
                notification.OnNotifyComplete += CleanUpOldNotification;

                duelNotifications.Add(notification);

                PlayNextNotification();

                // The new icon goes under the bar itself, unlike notifications, which go under the
                // hero.
                GameObject statusIconObject = (GameObject) GameObject.Instantiate(StatusIconTemplate.gameObject);
                statusIconObject.transform.parent = this.transform;
                statusIconObject.transform.localPosition = Vector3.zero;

                StatusIcon statusIcon = statusIconObject.GetComponent<StatusIcon>();
                statusIcon.SetData(statusAction.Original);
                statusIcon.OnDestroy += this.RemoveIcon;

                // The icon must be in the list before positioning, because CalculateStatusPosition
                // walks the list until it meets it.
                StatusIcons.Add(statusIcon);
                statusIcon.transform.SetLocalX(CalculateStatusPosition(statusIcon));

                ScheduleNextAction();
            }
            else if (statusAction.Type == ActionType.Miss)
            {
                DuelNotification notification = CloneNotificationTemplate();

                notification.SetData(statusAction.Original, statusAction);
                notification.OnNotifyComplete += CleanUpOldNotification;

                duelNotifications.Add(notification);

                PlayNextNotification();

                ScheduleNextAction();
            }
            else
            {
                // Remove and Modify find the icon by the Original reference; if there is no match,
                // playback moves straight to the next action.
                StatusIcon statusIcon = StatusIcons.Find(x => x.BaseEffect == statusAction.Original);

                if (statusIcon == null)
                {
                    PlayNextAction();
                }
                else if (statusAction.Type == ActionType.Modify)
                {
                    // A Modify shows nothing new, so playback continues without a delay.
                    statusIcon.UpdateDuration();
                    PlayNextAction();
                }
                else if (statusAction.Type == ActionType.Remove)
                {
                    // The list entry is removed later, when the icon's OnDestroy calls RemoveIcon.
                    statusIcon.TweenRemove();
                    ScheduleNextAction();
                }
            }
        }
    }

    private void ScheduleNextAction()
    {
        this.currentTime = NextActionDelay;
    }

    private void PlayNextNotification()
    {
        if (duelNotifications.Count > 0)
        {
            // Moving the notification to oldNotifications before it plays lets
            // CleanUpOldNotification find and remove it when it completes.
            oldNotifications.Add(duelNotifications[0]);
            duelNotifications[0].PlayNotification();
            duelNotifications.RemoveAt(0);
        }
    }

    private void CleanUpOldNotification(DuelNotification note)
    {
        note.OnNotifyComplete -= CleanUpOldNotification;
        oldNotifications.Remove(note);
        Destroy(note.gameObject);
    }

    /// <summary>
    /// Returns the centre x of an icon: the widths of the earlier icons plus half its own. With
    /// widths 20 and 30, the first centre is at 10 and the second at 20 + 15 = 35. If the icon is
    /// not found, the total width is returned.
    /// </summary>
    private float CalculateStatusPosition(StatusIcon iconToCalculate)
    {
        float currentX = 0f;

        foreach (var icon in StatusIcons)
        {
            currentX += icon.Width * 0.5f;

            if (icon == iconToCalculate)
            {
                return currentX;
            }

            currentX += StatusSpacing + icon.Width * 0.5f;
        }

        return currentX;
    }

    /// <summary>
    /// Uses the same layout as CalculateStatusPosition but tweens every icon, closing the gap left
    /// by a removed one.
    /// </summary>
    private void RefreshStatusBar()
    {
        if (StatusIcons.Count > 0)
        {
            float currentX = 0;

            foreach (var icon in StatusIcons)
            {
                currentX += icon.Width * 0.5f;
                icon.TweenPosition(currentX);
                currentX += StatusSpacing + icon.Width * 0.5f;
            }
        }
    }

    private void RemoveIcon(StatusIcon icon)
    {
        StatusIcons.Remove(icon);
        RefreshStatusBar();
    }
}
