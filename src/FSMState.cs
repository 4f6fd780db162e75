using System.Collections.Generic;

/// <summary>
/// A state of a finite state machine: its id and the state id each transition leads to.
/// </summary>
public abstract class FSMState
{
	public int ID;
	public Dictionary<UITransition, int> map = new Dictionary<UITransition, int>();

	public abstract void checkTransition();
	public abstract void onExcute();
	public abstract void onEnter();
	public abstract void onExit();
}
