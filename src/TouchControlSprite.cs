/*
 * Turns touch callbacks into state on the attached EventTouchController (first, current and
 * previous positions plus phase), then calls Action so the handler can read it. Only a touch start
 * resets all three positions. Each later event shifts the current position into previous, so a
 * handler can take current minus previous as the movement since the last event.
 */
using UnityEngine;

// タッチコントロールのGUISprite
public class TouchControlSprite : GUISprite
{
	public override void TouchBegan(Vector3 touchPos)
	{
		if (eventData != null)
		{
			EventTouchController etc = (EventTouchController)eventData;
			
			// All three positions are set to the start point, so the first move's delta is
			// measured from where the touch began.
			etc.FirstPosition = touchPos;
			etc.NowPosition = touchPos;
			etc.PrevPosition = touchPos;
			etc.Phase = TouchPhase.Began;
		}
		
		// Begin does not check mIsActive and does not call Action; only moves and ends notify the
		// handler.
		base.TouchBegan(touchPos);
	}
	
	public override void TouchMoved(Vector3 touchPos)
	{
		if (eventData != null && mIsActive)
		{
			EventTouchController etc = (EventTouchController)eventData;
			
			// Example: start at (10,10), then a move to (15,12) gives Prev (10,10) and Now
			// (15,12), a delta of (5,2).
			etc.PrevPosition = etc.NowPosition;
			etc.NowPosition = touchPos;
			etc.Phase = TouchPhase.Moved;
			
			Action(this);
		}
	}
	
	public override void TouchEnded(Vector3 touchPos)
	{
		if (eventData != null && mIsActive)
		{
            if (name == "SpinController")
            {
                JalsatoController.trackEvent("MODECHANGE2", "BILLIARDS_BTN_CUEANGLE", "MODECHANGE2_CUEANGLE", 1);
            }
            EventTouchController etc = (EventTouchController)eventData;
			
			etc.PrevPosition = etc.NowPosition;
			etc.NowPosition = touchPos;
			etc.Phase = TouchPhase.Ended;
			
			Action(this);
		}
		
		base.TouchEnded(touchPos);
	}
	
	public override void TouchCanceled(Vector3 touchPos)
	{
		if (eventData != null && mIsActive)
		{
			EventTouchController etc = (EventTouchController)eventData;
			
			etc.PrevPosition = etc.NowPosition;
			etc.NowPosition = touchPos;
			// A cancel is reported to the handler as Ended, so it needs no separate cancel case.
			etc.Phase = TouchPhase.Ended;
			
			Action(this);
		}
		
		base.TouchCanceled(touchPos);
	}
}
