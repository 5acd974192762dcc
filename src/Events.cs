/*
 * Each EventInfo class keeps a list of callbacks that take zero to three arguments; Subscribe adds
 * a callback, Unsubscribe removes it, Invoke calls every stored callback with the given arguments,
 * and Clear empties the list. GameEvents holds five such events: damage, death, game state, score
 * and XP. The static properties reach them through the single instance that Awake records, so any
 * static access needs that Awake to have run first. OnDestroy clears all five lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EventInfo
{
	private List<Action> callbacks = new List<Action>();
	
	public void Subscribe(Action action)
	{
		// Delegates compare by method and target, so subscribing the same method of the same
		// object twice stores it only once.
		if(!callbacks.Contains(action))
		{
			callbacks.Add(action);
		}
	}

	public void Unsubscribe(Action action)
	{
		callbacks.Remove(action);
	}
	
	public void Invoke()
	{
		// Walking backwards lets RemoveAt drop entries without shifting the ones still to visit,
		// and a callback that unsubscribes itself is not skipped. Callbacks run newest first: for
		// [A, B, C] the order is C, B, A. A callback subscribed during Invoke lands past the
		// current index and does not run until the next Invoke.
		for(int i = callbacks.Count - 1; i >= 0; i--)
		{
			Action action = callbacks[i];

			// A null action can be stored, because Subscribe does not reject it; it is removed
			// here the first time Invoke reaches it.
			if(action == null)
			{
				callbacks.RemoveAt(i);
				continue;
			}

			action();
		}
	}
	
	public void Clear()
	{
		callbacks.Clear();
	}
}

public class EventInfo<T1>
{
	private List<Action<T1>> callbacks = new List<Action<T1>>();
	
	public void Subscribe(Action<T1> action)
	{
		if(!callbacks.Contains(action))
		{
			callbacks.Add(action);
		}
	}

	public void Unsubscribe(Action<T1> action)
	{
		callbacks.Remove(action);
	}
	
	public void Invoke(T1 arg1)
	{
		for(int i = callbacks.Count - 1; i >= 0; i--)
		{
			Action<T1> action = callbacks[i];
			
			if(action == null)
			{
				callbacks.RemoveAt(i);
				continue;
			}
			
			action(arg1);
		}
	}
	
	public void Clear()
	{
		callbacks.Clear();
	}
}

public class EventInfo<T1, T2>
{
	private List<Action<T1, T2>> callbacks = new List<Action<T1, T2>>();
	
	public void Subscribe(Action<T1, T2> action)
	{
		if(!callbacks.Contains(action))
		{
			callbacks.Add(action);
		}
	}

	public void Unsubscribe(Action<T1, T2> action)
	{
		callbacks.Remove(action);
	}
	
	public void Invoke(T1 arg1, T2 arg2)
	{
		for(int i = callbacks.Count - 1; i >= 0; i--)
		{
			Action<T1, T2> action = callbacks[i];
			
			if(action == null)
			{
				callbacks.RemoveAt(i);
				continue;
			}
			
			action(arg1, arg2);
		}
	}
	
	public void Clear()
	{
		callbacks.Clear();
	}
}

public class EventInfo<T1, T2, T3>
{
	private List<Action<T1, T2, T3>> callbacks = new List<Action<T1, T2, T3>>();
	
	public void Subscribe(Action<T1, T2, T3> action)
	{
		if(!callbacks.Contains(action))
		{
			callbacks.Add(action);
		}
	}
	
	public void Unsubscribe(Action<T1, T2, T3> action)
	{
		callbacks.Remove(action);
	}
	
	public void Invoke(T1 arg1, T2 arg2, T3 arg3)
	{
		for(int i = callbacks.Count - 1; i >= 0; i--)
		{
			Action<T1, T2, T3> action = callbacks[i];
			
			if(action == null)
			{
				callbacks.RemoveAt(i);
				continue;
			}
			
			action(arg1, arg2, arg3);
		}
	}
	
	public void Clear()
	{
		callbacks.Clear();
	}
}

public class GameEvents : MonoBehaviour
{
	private EventInfo<DamageInfo> _damageEvent = new EventInfo<DamageInfo>();
	private EventInfo<DamageInfo> _deathEvent = new EventInfo<DamageInfo>();
	private EventInfo<GameEventType> _gameStateEvent = new EventInfo<GameEventType>();
	private EventInfo<ScoreInfo> _scoreEvent = new EventInfo<ScoreInfo>();
	private EventInfo<XPInfo> _xpEvent = new EventInfo<XPInfo>();

	#region static script
	/// <summary>
	/// The last GameEvents to run Awake replaces any earlier one here.
	/// </summary>
	private static GameEvents _instance = null;

	public static EventInfo<DamageInfo> damageEvent
	{
		get { return instance._damageEvent; }
		// The setter replaces the whole EventInfo, so callbacks subscribed to the old one are no
		// longer reachable through this property.
		set { instance._damageEvent = value; }
	}

	public static EventInfo<DamageInfo> deathEvent
	{
		get { return instance._deathEvent; }
		set { instance._deathEvent = value; }
	}
	
	public static EventInfo<GameEventType> gameStateEvent
	{
		get { return instance._gameStateEvent; }
		set { instance._gameStateEvent = value; }
	}

	public static EventInfo<ScoreInfo> scoreEvent
	{
		get { return instance._scoreEvent; }
		set { instance._scoreEvent = value; }
	}

	public static EventInfo<XPInfo> xpEvent
	{
		get { return instance._xpEvent; }
		set { instance._xpEvent = value; }
	}

	public static GameEvents instance
	{
		get
		{
			return _instance;
		}
		private set
		{
			_instance = value;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Calls the game state event.
	/// </summary>
	/// <param name="gameEvent">Game event.</param>
	public static void OnGameStateEvent(GameEventType gameEvent)
	{
		gameStateEvent.Invoke(gameEvent);
	}

	/// <summary>
	/// This clears the callbacks of this instance's events only; other objects' references to their
	/// handlers are dropped here.
	/// </summary>
	private void OnDestroy()
	{
		_damageEvent.Clear();
		_deathEvent.Clear();
		_gameStateEvent.Clear();
		_scoreEvent.Clear();
		_xpEvent.Clear();
	}

	#endregion
}
