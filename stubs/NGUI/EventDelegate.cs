// Stand-in for NGUI's EventDelegate: a call to a script's method, named (target and method name, as a scene wires a button) or given as a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	// Calls the method; false when there is nothing to call.
	public bool Execute()
	{
		if (mCallback != null) {
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return false;
		MethodInfo method = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (method == null) {
			Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
			return false;
		}
		method.Invoke(mTarget, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		// As the engine does for a script's handler: what it throws is logged, and the frame goes on.
		try {
			foreach (EventDelegate del in list.ToArray())
				if (del != null)
					del.Execute();
		}
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		catch (Exception e) { Debug.LogException(e); }
	}
}
