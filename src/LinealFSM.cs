/*
 * Steps an index through states 0 to numStates-1, starting at -1 for unstarted, and invokes the
 * matching callback on each move or boundary.
 */
using UnityEngine;

public class LinealFSM  {

	public const int initState = -1;
	public OnReset onReset;
	public OnRewindState onRewindState;
	public OnAdvanceState onAdvanceState;
	public OnFirstState onFirstState;
	public OnLastState onLastState;
	public delegate void OnReset();
	public delegate void OnRewindState();
	public delegate void OnAdvanceState();
	public delegate void OnFirstState();
	public delegate void OnLastState();
		
	
	private int state = initState;
	private readonly int maxStates;
	private readonly string name;
	
	public LinealFSM(string prefix, int numStates){
		this.name = prefix;
		this.maxStates = numStates;
		// Runs before any callback can be assigned, so onReset is not called here.
		this.ResetState();
	}
	
	public void ResetState()
	{
		this.state = initState;
		if( this.onReset != null ) this.onReset();
	}
	
	/// <summary>
	/// From -1 or 0 onFirstState fires; without cycle it returns false and keeps the state, with
	/// cycle it jumps to the last state.
	/// </summary>
	public bool PreviousState( bool cycle = false ){
		if( this.state <= 0){
			if( this.onFirstState != null ) this.onFirstState();
			if( !cycle ) return false;
			this.state = maxStates - 1;
		} else this.state--;
		if( this.onRewindState != null ) this.onRewindState();
		return true;
	}
	/// <summary>
	/// With 3 states: -1, 0, 1, 2; then onLastState fires and false returns, or with cycle it wraps
	/// to 0.
	/// </summary>
	public bool NextState( bool cycle=false ){
		if( this.state >= (maxStates-1) )
		{ 
			if( this.onLastState != null ) this.onLastState();
			if( !cycle ) return false;
			this.state = 0;
		} 
		else this.state++;
		if( this.onAdvanceState != null ) this.onAdvanceState();
		return true;
	}
	
	public string GetCurrentState()
	{
		if( this.state == initState ) return "unstarted";
		if (this.state == this.maxStates) return "finished";
		return this.name + this.state.ToString();
	}
	
	public int GetCurrentStateInt(){
		return this.state;
	}
}
