using System.Collections.Generic;

/// <summary>
/// Delivers events to the listeners registered for their type, in the order they were added.
/// TriggerEvent delivers at once; QueueEvent waits for the next Tick.
/// </summary>
public class EventManager
{
	private static EventManager mInstance = new EventManager();

	private Dictionary<int, List<IEventListener>> mListeners = new Dictionary<int, List<IEventListener>>();
	private List<BaseEventData> mQueue = new List<BaseEventData>();
	private int mClearCount;

	public static EventManager Instance
	{
		get { return mInstance; }
	}

	public void AddListener(IEventListener listener, EventType type)
	{
		List<IEventListener> list;
		if (!mListeners.TryGetValue(type.Ident, out list))
		{
			list = new List<IEventListener>();
			mListeners[type.Ident] = list;
		}
		list.Add(listener);
	}

	/// <summary>
	/// Stops at the first listener that consumes the event; returns whether one did.
	/// </summary>
	public bool TriggerEvent(BaseEventData _event)
	{
		List<IEventListener> list;
		if (!mListeners.TryGetValue(_event.GetEventType().Ident, out list))
		{
			return false;
		}
		foreach (IEventListener listener in list.ToArray())
		{
			if (listener.HandleEvent(_event))
			{
				return true;
			}
		}
		return false;
	}

	public void QueueEvent(BaseEventData _event)
	{
		mQueue.Add(_event);
	}

	/// <summary>
	/// Delivers the events queued before this tick; those queued while delivering wait for the
	/// next one. A Clear during delivery drops the rest.
	/// </summary>
	public void Tick()
	{
		BaseEventData[] events = mQueue.ToArray();
		mQueue.Clear();
		int clearCount = mClearCount;
		foreach (BaseEventData e in events)
		{
			if (clearCount != mClearCount)
			{
				return;
			}
			TriggerEvent(e);
		}
	}

	public void Clear()
	{
		mListeners.Clear();
		mQueue.Clear();
		mClearCount++;
	}
}
