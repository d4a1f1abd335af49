/*
 * Animates a GUISprite's position and scale from keyframe tables, running as a Process. Each
 * update picks the current segment between two frames, interpolates linearly, and adds the offsets
 * to the base position and scale captured when TargetSprite was set. At the last frame the table's
 * flag either holds the pose, loops, or hides the sprite and dies. SpriteDraw shows or hides the
 * sprite and puts it back at the base transform.
 */
using UnityEngine;

public class AnimTable
{
	public enum Flag{
		Stop,
		Loop,
		Die
	};

	public FrameInfo[] frameInfo;
	/// <summary>
	/// The code reads frameInfo[mFrameIdx + 1] with mFrameIdx going up to frameNum - 1, so
	/// frameInfo needs at least frameNum + 1 entries.
	/// </summary>
	public short frameNum;
	public Flag flag;
}

public class FrameInfo
{
	public Vector3 position;
	public Vector3 angle;
	public Vector3 scale;
	/// <summary>
	/// Time in seconds measured from the start of the table, not from the previous frame.
	/// </summary>
	public float time;
}

public class SpriteAnim : Process
{
	private GUISprite mTargetSprite;
	private AnimTable[] mAnimTables;
	private Vector3 mBasePosition;
	private Vector3 mBaseScale;

	private	float	mTime;
	private short	 mTableIdx;
	private short	 mFrameIdx;
	
	public GUISprite TargetSprite
	{
		set{
			mTargetSprite = value;

			// The base transform is captured here, so set BasePos or BaseScale after TargetSprite
			// to override it.
			mBasePosition = value.gameObject.transform.position;
			mBaseScale = value.gameObject.transform.localScale;
		}
	}
	
	public Vector3 BasePos
	{
		get{	return mBasePosition;		}
		set{	mBasePosition = value;		}
	}
	
	public Vector3 BaseScale
	{
		set{	mBaseScale = value;			}
	}
	
	public short AnimIdx
	{
		get {	return mTableIdx;	}
		set {	ChangeAnim(value);			}
	}
	
	public SpriteAnim(AnimTable[] animTable) : base(1) 
	{
		mAnimTables = animTable;
		mTableIdx = 0;
		mFrameIdx = 0;
	}
	
	public override void onInitialize()
	{
		mTime = 0;
		SpriteDraw(true);
	}
	
	public override void onUpdate()
	{
		// On the first update the base runs onInitialize, which resets the time and shows the
		// sprite.
		base.onUpdate();

		FrameInfo prevFrame = mAnimTables[mTableIdx].frameInfo[mFrameIdx];
		FrameInfo nextFrame = mAnimTables[mTableIdx].frameInfo[mFrameIdx+1];

		bool bTimeUpdate = true;

		// At most one frame is advanced per update, even when a long deltaTime passes several
		// frame times.
		if(mTime >= nextFrame.time)
		{
			mTime = nextFrame.time;
			
			if(mFrameIdx+1 >= mAnimTables[mTableIdx].frameNum)
			{
				switch(mAnimTables[mTableIdx].flag)
				{
				case AnimTable.Flag.Stop:
					// Stop holds the last pose. The process dies only if a follow-up is chained,
					// so the manager can attach that follow-up; otherwise it stays alive holding
					// the pose.
					if(mNext != null){
						Kill();
					}
					bTimeUpdate = false;
					break;
				case AnimTable.Flag.Loop:
					mTime = 0;
					mFrameIdx = 0;
					break;
				case AnimTable.Flag.Die:
					SpriteDraw(false);
					Kill();
					// Returning skips the pose below, leaving the transform at the base that
					// SpriteDraw just restored.
					return;
				}
			}else{
				mFrameIdx++;
			}
		}
	
		prevFrame = mAnimTables[mTableIdx].frameInfo[mFrameIdx];
		nextFrame = mAnimTables[mTableIdx].frameInfo[mFrameIdx+1];
	
		Vector3	vPosition = nextFrame.position 	- prevFrame.position;
		Vector3	vScale = nextFrame.scale	- prevFrame.scale;
		// Example: prev time 0, next time 0.5 and mTime 0.25 give 0.5, halfway along the segment.
		float	val = (mTime - prevFrame.time) / (nextFrame.time - prevFrame.time);
		
		mTargetSprite.gameObject.transform.position = mBasePosition + prevFrame.position + vPosition * val ;
		// Frame scales are offsets added to the base, so a frame scale of zero keeps the base
		// scale.
		mTargetSprite.gameObject.transform.localScale = mBaseScale + prevFrame.scale + vScale * val;

		mTargetSprite.TransformSprite();
			
		if(bTimeUpdate)
		{
			mTime += Time.deltaTime;
		}
	}
	
	public override void Kill()
	{
		base.Kill();
	}
	
	public void ChangeAnim(short idx)
	{
		mTableIdx = idx;
		// Restarts from the first frame of the new table.
		mFrameIdx = 0;
		mTime = 0;
	}
	
	public void SpriteDraw(bool isDraw)
	{
		mTargetSprite.IsDraw = isDraw;
		mTargetSprite.isRestore = isDraw;
		mTargetSprite.SetIsDraw( isDraw );
		
		mTargetSprite.gameObject.transform.position = mBasePosition;
		mTargetSprite.gameObject.transform.localScale = mBaseScale;
	}
}
