// Stand-in for PlayMaker's runtime (HutongGames.PlayMaker): an Fsm of states, each a list of actions that
// enter in order, update each frame until they Finish, and leave on an event. FINISHED is sent when every
// action of a state has finished. An FSM asset is read from its PlayMakerFSM's lines in a prefab (States,
// Transitions, GlobalTransitions), or built with AddState/AddTransition.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public ActionCategoryAttribute(string category)
        {
            Category = category;
        }

        public string Category { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }

    public enum UIHint { None, TextArea, Behaviour, Script, Method, Coroutine, Animation, Tag, Layer, Description, Variable, Comment }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute
    {
        public UIHintAttribute(UIHint hint)
        {
            Hint = hint;
        }

        public UIHint Hint { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class CheckForComponentAttribute : Attribute
    {
        public CheckForComponentAttribute(Type type0)
        {
            Types = new[] { type0 };
        }

        public CheckForComponentAttribute(Type type0, Type type1)
        {
            Types = new[] { type0, type1 };
        }

        public Type[] Types { get; private set; }
    }

    public abstract class NamedVariable
    {
        public string Name { get; set; } = "";
        public bool UseVariable { get; set; }
    }

    public class FsmVar<T> : NamedVariable
    {
        public T Value { get; set; }
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
    }

    public class FsmBool : FsmVar<bool>
    {
        public static implicit operator FsmBool(bool value) { return new FsmBool { Value = value }; }
    }

    public class FsmInt : FsmVar<int>
    {
        public static implicit operator FsmInt(int value) { return new FsmInt { Value = value }; }
    }

    public class FsmFloat : FsmVar<float>
    {
        public static implicit operator FsmFloat(float value) { return new FsmFloat { Value = value }; }
    }

    public class FsmString : FsmVar<string>
    {
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    public class FsmVector2 : FsmVar<Vector2>
    {
        public static implicit operator FsmVector2(Vector2 value) { return new FsmVector2 { Value = value }; }
    }

    public class FsmVector3 : FsmVar<Vector3>
    {
        public static implicit operator FsmVector3(Vector3 value) { return new FsmVector3 { Value = value }; }
    }

    public class FsmGameObject : FsmVar<GameObject>
    {
        public static implicit operator FsmGameObject(GameObject value) { return new FsmGameObject { Value = value }; }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner { get { return Fsm == null ? null : Fsm.Owner; } }
        public bool Finished { get; private set; }
        public bool Enabled { get; set; } = true;

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnLateUpdate() { }
        public virtual void OnExit() { }

        public void Finish()
        {
            Finished = true;
        }

        internal void Enter()
        {
            Finished = false;
            OnEnter();
        }
    }

    public class FsmState
    {
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();

        public FsmState(string name, params FsmStateAction[] actions)
        {
            Name = name;
            Actions = actions;
        }

        public string Name { get; private set; }
        public FsmStateAction[] Actions { get; private set; }

        /// <summary>Sets the actions' scene references as the state is entered.</summary>
        internal Action Bind { get; set; }
    }

    public class Fsm
    {
        public const string FinishedEvent = "FINISHED";

        private readonly Dictionary<string, FsmState> states = new Dictionary<string, FsmState>();
        private readonly Dictionary<string, string> globalTransitions = new Dictionary<string, string>();
        private readonly List<NamedVariable> variables = new List<NamedVariable>();
        private int depth;

        public string Name { get; set; } = "FSM";
        public GameObject Owner { get; internal set; }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName { get { return ActiveState == null ? "" : ActiveState.Name; } }
        public string StartState { get; set; }
        public readonly List<string> EventLog = new List<string>();

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            FsmState state = new FsmState(name, actions);
            foreach (FsmStateAction action in actions)
            {
                action.Fsm = this;
                action.State = state;
            }
            states[name] = state;
            if (StartState == null)
            {
                StartState = name;
            }
            return state;
        }

        public void AddTransition(string fromState, string eventName, string toState)
        {
            states[fromState].transitions[eventName] = toState;
        }

        public void AddGlobalTransition(string eventName, string toState)
        {
            globalTransitions[eventName] = toState;
        }

        public T AddVariable<T>(string name, T variable) where T : NamedVariable
        {
            variable.Name = name;
            variables.Add(variable);
            return variable;
        }

        public FsmGameObject GetFsmGameObject(string name)
        {
            return (FsmGameObject)variables.FirstOrDefault(v => v.Name == name && v is FsmGameObject) ?? AddVariable(name, new FsmGameObject());
        }

        public FsmBool GetFsmBool(string name)
        {
            return (FsmBool)variables.FirstOrDefault(v => v.Name == name && v is FsmBool) ?? AddVariable(name, new FsmBool());
        }

        public void Start()
        {
            if (StartState != null)
            {
                SwitchState(states[StartState]);
            }
        }

        public void Event(string eventName)
        {
            EventLog.Add(eventName);
            string target = null;
            if (ActiveState != null && ActiveState.transitions.TryGetValue(eventName, out string local))
            {
                target = local;
            }
            else if (globalTransitions.TryGetValue(eventName, out string global))
            {
                target = global;
            }
            if (target != null)
            {
                SwitchState(states[target]);
            }
        }

        private void SwitchState(FsmState next)
        {
            if (ActiveState != null)
            {
                foreach (FsmStateAction action in ActiveState.Actions)
                {
                    action.OnExit();
                }
            }
            ActiveState = next;
            next.Bind?.Invoke();
            depth++;
            foreach (FsmStateAction action in next.Actions)
            {
                if (ActiveState != next)
                {
                    break;
                }
                action.Enter();
            }
            depth--;
            CheckFinished(next);
        }

        private void CheckFinished(FsmState state)
        {
            if (ActiveState == state && state.Actions.All(a => a.Finished))
            {
                Event(FinishedEvent);
            }
        }

        public void Update()
        {
            FsmState state = ActiveState;
            if (state == null)
            {
                return;
            }
            foreach (FsmStateAction action in state.Actions)
            {
                if (!action.Finished && ActiveState == state)
                {
                    action.OnUpdate();
                }
            }
            if (ActiveState == state && state.Actions.Length > 0)
            {
                CheckFinished(state);
            }
        }
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    private static readonly Regex ActionSpec = new Regex(@"(\w+)(?:\(([^)]*)\))?");

    /// <summary>The asset's states: "Name" or "Name: Action(field=value, ...) Action ...", the first one the start.</summary>
    public List<string> States = new List<string>();

    /// <summary>"State: EVENT -> Target".</summary>
    public List<string> Transitions = new List<string>();

    /// <summary>"EVENT -> Target".</summary>
    public List<string> GlobalTransitions = new List<string>();

    private HutongGames.PlayMaker.Fsm fsm;

    public HutongGames.PlayMaker.Fsm Fsm
    {
        get
        {
            if (fsm == null)
            {
                fsm = new HutongGames.PlayMaker.Fsm { Owner = gameObject };
            }
            return fsm;
        }
    }

    public string FsmName
    {
        get { return Fsm.Name; }
        set { Fsm.Name = value; }
    }

    public string ActiveStateName
    {
        get { return Fsm.ActiveStateName; }
    }

    public void SendEvent(string eventName)
    {
        Fsm.Event(eventName);
    }

    private void Awake()
    {
        foreach (string spec in States)
        {
            int colon = spec.IndexOf(':');
            string name = (colon < 0 ? spec : spec.Substring(0, colon)).Trim();
            List<HutongGames.PlayMaker.FsmStateAction> actions = new List<HutongGames.PlayMaker.FsmStateAction>();
            List<Action> binds = new List<Action>();
            foreach (Match m in ActionSpec.Matches(colon < 0 ? "" : spec.Substring(colon + 1)))
            {
                HutongGames.PlayMaker.FsmStateAction action = (HutongGames.PlayMaker.FsmStateAction)Activator.CreateInstance(Host.FindType("HutongGames.PlayMaker.Actions." + m.Groups[1].Value));
                action.Reset();
                foreach (string pair in m.Groups[2].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] kv = pair.Split('=');
                    FieldInfo field = action.GetType().GetField(kv[0].Trim());
                    string value = kv[1].Trim();
                    if (field.FieldType == typeof(HutongGames.PlayMaker.FsmGameObject))
                    {
                        binds.Add(() => field.SetValue(action, new HutongGames.PlayMaker.FsmGameObject { Value = GameObject.Find(value) }));
                    }
                    else
                    {
                        field.SetValue(action, Parse(field.FieldType, value));
                    }
                }
                actions.Add(action);
            }
            Fsm.AddState(name, actions.ToArray()).Bind = () => binds.ForEach(b => b());
        }
        foreach (string spec in Transitions)
        {
            string[] parts = spec.Split(new[] { ':', '>' });
            Fsm.AddTransition(parts[0].Trim(), parts[1].TrimEnd('-').Trim(), parts[2].Trim());
        }
        foreach (string spec in GlobalTransitions)
        {
            string[] parts = spec.Split('>');
            Fsm.AddGlobalTransition(parts[0].TrimEnd('-').Trim(), parts[1].Trim());
        }
    }

    private static object Parse(Type type, string value)
    {
        if (typeof(HutongGames.PlayMaker.NamedVariable).IsAssignableFrom(type))
        {
            object variable = Activator.CreateInstance(type);
            PropertyInfo property = type.GetProperty("Value");
            property.SetValue(variable, Parse(property.PropertyType, value));
            return variable;
        }
        return type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private void Start()
    {
        if (Fsm.ActiveState == null)
        {
            Fsm.Start();
        }
    }

    private void Update()
    {
        Fsm.Update();
    }
}
