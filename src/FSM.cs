/*
 * Runs a finite state machine over an enum and uses reflection to find per-state Enter, Update and
 * Exit handlers on a target object by method name. Init must run before Start, ChangeState or
 * Update, because it builds the handler table and sets the first state. ChangeState runs the old
 * Exit, resets the timer, switches state, runs the extra actions and then the new Enter. Update
 * adds frame time and runs the current state's Update handler.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Reflection;


//
// Use FSM by providing the statefunctions by naming convention: State_Enter / State_Update / State_Exit
//
public class FSM<T> where T : struct, IConvertible
{
    class StateFunctions
    {
        public Action Enter;
        public Action Update;
        public Action Exit;
    }

    T state;
    Dictionary<T, StateFunctions> stateFunctions;

    float timeInState;
    public float TimeInState
    {
        get
        {
            return timeInState;
        }
    }

    Action[] actions;

    public FSM()
    {
        // The struct and IConvertible constraints still allow types that are not enums, so the
        // enum rule is checked at run time.
        if (!typeof(T).IsEnum)
        {
            throw new Exception("Generic type needs to be an Enum!");
        }

    }

    public void Init(object obj, T initialState, params Action[] actions)
    {
        this.actions = actions;
        stateFunctions = new Dictionary<T, StateFunctions>();

        foreach (T value in Enum.GetValues(typeof(T)))
        {
            string valueString = value.ToString();

            MethodInfo mi = null;
            StateFunctions sf = new StateFunctions();

            // Only non-public instance methods are found, so a state Idle looks for a private
            // Idle_Enter. A public or missing method leaves that handler null, and it is skipped.
            mi = obj.GetType().GetMethod(valueString + "_Enter", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null)
            {
                sf.Enter = (Action)Delegate.CreateDelegate(typeof(Action), obj, mi);
            }

            mi = obj.GetType().GetMethod(valueString + "_Update", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null)
            {
                sf.Update = (Action)Delegate.CreateDelegate(typeof(Action), obj, mi);
            }

            mi = obj.GetType().GetMethod(valueString + "_Exit", BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi != null)
            {
                sf.Exit = (Action)Delegate.CreateDelegate(typeof(Action), obj, mi);
            }

            // Every declared enum value gets an entry, even with no handlers, so a lookup for any
            // of them finds one.
            stateFunctions.Add(value, sf);
        }


        this.state = initialState;
    }

    public void Start()
    {
        if (stateFunctions[state].Enter != null)
        {
            stateFunctions[state].Enter();
        }
    }

    public void ChangeState(T state)
    {
        if (stateFunctions[this.state].Exit != null)
        {
            stateFunctions[this.state].Exit();
        }

        timeInState = 0f;

        this.state = state;

        // The actions run after the new state is set and before its Enter, so they see the new
        // CurrentState.
        if (actions != null)
        {
            foreach (Action action in actions)
            {
                action();
            }
        }


        if (stateFunctions[state].Enter != null)
        {
            stateFunctions[state].Enter();
        }
    }

    public T CurrentState
    {
        get
        {
            return state;
        }
    }

    public void Update()
    {
        timeInState += Time.deltaTime;

        if (stateFunctions[state].Update != null)
        {
            stateFunctions[state].Update();
        }
    }
}
