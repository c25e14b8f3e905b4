using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes messages to the handlers listening for their type. Handlers may listen or stop while a
/// message is being sent.
/// </summary>
public class Messenger : MonoGlobal<Messenger>
{
	// Per message type: each handler as given (to find it again in Stop) and a call that casts.
	Dictionary<Type, List<KeyValuePair<Delegate, Action<Message>>>> listeners = new Dictionary<Type, List<KeyValuePair<Delegate, Action<Message>>>>();

	public void Listen<T>(Action<T> handler) where T : Message
	{
		List<KeyValuePair<Delegate, Action<Message>>> list;
		if(!listeners.TryGetValue(typeof(T), out list)) {
			list = new List<KeyValuePair<Delegate, Action<Message>>>();
			listeners[typeof(T)] = list;
		}
		list.Add(new KeyValuePair<Delegate, Action<Message>>(handler, msg => handler((T)msg)));
	}

	public void Stop<T>(Action<T> handler) where T : Message
	{
		List<KeyValuePair<Delegate, Action<Message>>> list;
		if(listeners.TryGetValue(typeof(T), out list)) {
			int index = list.FindIndex(pair => pair.Key.Equals(handler));
			if(index >= 0) list.RemoveAt(index);
		}
	}

	/// <summary>
	/// Calls the listeners of the message's type and of each base type up to Message, in the order
	/// they started listening.
	/// </summary>
	public void Send(Message message)
	{
		for(Type type = message.GetType(); type != null && typeof(Message).IsAssignableFrom(type); type = type.BaseType) {
			List<KeyValuePair<Delegate, Action<Message>>> list;
			if(!listeners.TryGetValue(type, out list) || list.Count == 0) continue;

			// A copy, so handlers that listen or stop during the call do not disturb the loop.
			foreach(var pair in list.ToArray()) {
				// Skips a handler stopped by an earlier one in this same send.
				if(!list.Contains(pair)) continue;

				// A listener whose object was destroyed without stopping is dropped.
				var owner = pair.Key.Target as UnityEngine.Object;
				if(pair.Key.Target is UnityEngine.Object && owner == null) {
					list.Remove(pair);
					continue;
				}
				pair.Value(message);
			}
		}
	}
}
