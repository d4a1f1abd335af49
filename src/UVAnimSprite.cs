/*
 * Plays a UV frame animation by stepping through parallel cell arrays one entry every interval
 * seconds while isPlay is set, and wraps back to the first cell.
 */
using UnityEngine;

// UVアニメする画像
public class UVAnimSprite : GUISprite
{
	public int[] cellX = null;
	public int[] cellY = null;
	public int[] cellWidth = null;
	public int[] cellHeight = null;

	public float interval = 1.0f;
	public bool isPlay = false;
	
	private float mTime = 0;
	private int mNowIdx = 0;
	
	// 初期化
	public override void Initialize()
	{
		base.Initialize();
		
		mTime = 0;
		mNowIdx = 0;
		
		// The cell arrays must be non-empty here, or indexing entry 0 throws.
		ChangeUV(cellX[mNowIdx], cellY[mNowIdx], cellWidth[mNowIdx], cellHeight[mNowIdx]);
	}
	
	// 更新
	public override void SelfUpdate()
	{
		if (!isPlay)
		{
			return;
		}
		
		// 時間カウント
		mTime += Time.deltaTime;
		if (mTime >= interval)
		{
			mNowIdx++;
			// The wrap uses cellX's length, so the other three arrays must be at least that long.
			if (mNowIdx >= cellX.Length)
			{
				mNowIdx = 0;
			}
			
			ChangeUV(cellX[mNowIdx], cellY[mNowIdx], cellWidth[mNowIdx], cellHeight[mNowIdx]);
			
			// Any overshoot past interval is discarded, so the animation moves at most one cell
			// per frame.
			mTime = 0;
		}
	}
}
