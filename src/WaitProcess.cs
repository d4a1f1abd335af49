/*
 * Kills itself once the seconds it was given have passed while it is active. When a follow-up is
 * chained through Next, ProcessManager attaches that process, so this works as a delay; for
 * example, 0.5 seconds at 60 frames per second lasts about 30 updates.
 */
using UnityEngine;

public class WaitProcess : Process {
	public WaitProcess(float sec) : base(0) {
		mStop = sec;		
	}
	
	protected WaitProcess( float sec, int type ) : base( type ) {
		mStop = sec;
	}
	
	public float EndTime {
		set { mStop = value; }
	}
	
	public override void onInitialize() { 
		mStart = 0;
	}
	
	public override void onUpdate() {
		base.onUpdate();
		
		if(mActive) {
			// Time counts only while active; a paused process is not updated at all.
			mStart += Time.deltaTime;
			
			if( mStart >= mStop ) {
				Kill();
			}
		}
	}
	
	protected float mStart;
	protected float mStop;
} 
