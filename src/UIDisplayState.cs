/*
 * A UI state for a finite-state machine whose enter, execute, exit and transition-check hooks each
 * run an optional delegate, doing nothing when that delegate is null. addTransition maps a
 * UITransition to a target state id in the inherited map.
 */
using System;
using UnityEngine;

public class UIDisplayState : FSMState
{
    /// <summary>
    /// Each of these delegates may stay null, which turns the matching override into a no-op.
    /// </summary>
    protected Action _onEnter;
    protected Action _onExcute;
    protected Action _onExit;
    protected Action _checkTransition;
    /// <summary>
    /// The optional parameters come in the order onExit then onExcute, unlike the field order, so
    /// positional callers must pass the exit action second.
    /// </summary>
    public UIDisplayState(int ID, Action onEnter = null, Action onExit = null, Action onExcute = null)
    {
        this.ID = ID;
        _onEnter = onEnter;
        _onExit = onExit;
        _onExcute = onExcute;
    }

    /// <summary>
    /// NullTransition, an id of -1 and a key already in map are logged and not stored.
    /// </summary>
    public void addTransition(UITransition trans, int id)
    {
        if (trans == UITransition.NullTransition)
        {
            Debug.LogError("FSMState ERROR: Null is not allowed for a real transition");
            return;
        }

        if (id == -1)
        {
            Debug.LogError("FSMState ERROR: Null is not allowed for a real ID");
            return;
        }

        if (map.ContainsKey(trans))
        {
            Debug.LogError("FSMState ERROR: State " + ID.ToString() + " already has transition " + trans.ToString());
            return;
        }

        // Add to the Map. 
        map.Add(trans, id);
    }

    /// <summary>
    /// Replaces any earlier check; passing null turns checkTransition into a no-op.
    /// </summary>
    public void setTransition(Action transition)
    {
        _checkTransition = transition;
    }

    /// <summary>
    /// Nothing here changes state, so any transition must be triggered by the supplied delegate
    /// itself.
    /// </summary>
    public override void checkTransition()
    {
        if (_checkTransition == null)
        {
            return;
        }
        _checkTransition();
    }

    public override void onExcute()
    {
        if (_onExcute == null)
        {
            return;
        }
        _onExcute();
    }

    public override void onEnter()
    {
        if (_onEnter == null)
        {
            return;
        }
        _onEnter();
    }
    public override void onExit()
    {
        if (_onExit == null)
        {
            return;
        }
        _onExit();
    }


}
