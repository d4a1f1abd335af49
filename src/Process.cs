/*
 * Defines the base unit of work that ProcessManager updates each frame. It holds dead, active,
 * paused and first-update state, plus Next/Prev links that chain a follow-up process; the manager
 * attaches that follow-up when this one dies. On the first onUpdate it calls onInitialize once, so
 * subclasses must call base.onUpdate. The constructors call Revival, which also resets a process
 * so it can be reused.
 */
using UnityEngine;
using System;

public class Process  {
	public enum Flag{
		/// <summary>
		/// Bit values stored in mProcessFlags.
		/// </summary>
		Attached	= (1<<0),
	}

	/// <summary> デッドか </summary>
	protected bool mKill; 

	/// <summary> アップデートするか </summary> 
	protected bool mActive;

	/// <summary> 
	///  一時休止中か。休止中はアップデートが実行されない
	///  アップデートを休止するだけなので、プロセス自体の
	///  無効化を行いたい時は別の方法を使うこと。
	/// </summary>
	protected bool mPaused; 
	
	/// <summary> まだ初回呼び出しがされていないか </summary> 
	protected bool mInitialUpdate; 

	/// <summary> 次の要素 </summary> 
	protected Process mNext; 

	/// <summary> 前の要素 </summary> 
	protected Process mPrev;

	/// <summary> 所属しているプロセスリスト </summary> 
	protected ProcessManager mParentManager;
	
	private int mProcessFlags;

	protected int mType;

	public bool IsDead
	{
		get
		{
			return mKill;
		}
	}

	public int Type 
	{
		get 
		{
			return mType;
		}
		set
		{
			mType = value;
		}
	}

	public bool IsActive
	{
		get
		{
			return mActive;	
		}	
		set
		{
			mActive = value;
		}
	}

	public bool Attached
	{
		get
		{
			if ((mProcessFlags & (int)Flag.Attached) != 0) {
				return true;
			}
			return false;
		}
		set
		{
			if(value) {
				mProcessFlags |= (int)Flag.Attached;
			} else {
				// Clears only the Attached bit and leaves any other bits alone.
				mProcessFlags &= ~(int)Flag.Attached;
			}
		}
	}

	public bool IsPaused
	{
		get
		{
			return mPaused;
		}
		set
		{
			mPaused = value;
		}
	}

	public bool IsInitialized
	{
		get
		{
			// Becomes true after the first onUpdate has run onInitialize.
			return !mInitialUpdate;
		}
	}

	// 以下は実質ProcessManagerのインターフェース
	public Process Next
	{
		get
		{
			return mNext;
		}
		set
		{
			// Setting Next also points the new process's Prev back at this one; setting null
			// leaves the old next's Prev unchanged.
			mNext = value;

			if (value != null) {
				value.Prev = this;
			}
		}
	}

	public Process Prev
	{
		get
		{
			return mPrev;
		}
		set
		{
			mPrev = value;
		}
	}

	public ProcessManager ParentManager
	{
		get
		{
			return mParentManager;
		}
		set
		{
			mParentManager = value;
		}
	}

	public Process(int type) : this(type,0)		
	{
	}

	public Process(int type, uint order)
	{
		mType = type;		
		// Starts every process alive, active, unpaused and with initialization pending.
		Revival();
	}

	public virtual void onInitialize()		
	{
	}

	public virtual void onUpdate()
	{
		if ( mInitialUpdate ) {
			onInitialize();
			// The flag is cleared only after onInitialize returns, so initialization happens
			// exactly once per Revival.
			mInitialUpdate = false;
		}
	}

	public virtual void Kill()
	{
		mKill = true;
	}

	public virtual void Revival()
	{
		mKill = false;
		mActive = true;
		// Revival also clears the Attached bit.
		mProcessFlags = 0;
		mPaused = false;
		mInitialUpdate = true;
	}

	public virtual void TogglePause()
	{
		mPaused = !mPaused;
	}
}
