// Stand-in for Photon PUN's PhotonView: a network id (owner = viewID / 1000) kept in a table for Find, and RPC, which
// calls the [RPC] methods of the scripts on this GameObject here when the target includes this client.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour {
	static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

	int viewIdField;
	public int ownerId;
	public int instantiationId;
	public object[] instantiationData;
	public Component observed;

	public int viewID {
		get { return viewIdField; }
		set {
			Unregister();
			viewIdField = value;
			ownerId = value / PhotonNetwork.MaxViewIds;
			Register();
		}
	}

	public int OwnerActorNr {
		get { return ownerId; }
	}

	public PhotonPlayer owner {
		get { return PhotonNetwork.FindPlayer(ownerId); }
	}

	// Ours when we own it, or when nobody in the room does and we are master (scene objects, offline).
	public bool isMine {
		get { return ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient); }
	}

	public static PhotonView Find(int viewID) {
		PhotonView view;
		views.TryGetValue(viewID, out view);
		return view != null ? view : null;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) {
		PhotonNetwork.RpcTo(this, methodName, targetPlayer, parameters);
	}

	// Sets the fields of a prefab's view before it is copied, so the copy's Awake already sees them (no table entry).
	internal void Prime(int id, int instantiation, object[] data) {
		viewIdField = id;
		ownerId = id / PhotonNetwork.MaxViewIds;
		instantiationId = instantiation;
		instantiationData = data;
	}

	internal static void Forget() {
		views.Clear();
	}

	// Calls each script's [RPC] method of that name whose parameters take the arguments (and a last PhotonMessageInfo, if asked).
	internal void Execute(string methodName, object[] args) {
		if (args == null) {
			args = new object[0];
		}
		bool found = false;
		foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) {
			for (Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo hit = null;
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (method.Name == methodName && method.IsDefined(typeof(global::RPC), false) && Fits(method.GetParameters(), args)) {
						hit = method;
						break;
					}
				}
				if (hit != null) {
					object[] call = args;
					if (hit.GetParameters().Length > args.Length) {
						call = new object[args.Length + 1];
						args.CopyTo(call, 0);
						call[args.Length] = new PhotonMessageInfo();
					}
					PhotonNetwork.Call(script, hit, call);
					found = true;
					break;
				}
			}
		}
		if (!found) {
			string types = "";
			foreach (object arg in args) {
				types += (types.Length > 0 ? ", " : "") + (arg == null ? "null" : arg.GetType().Name);
			}
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC](C#) or @RPC(JS) property! Args: " + types);
		}
	}

	static bool Fits(ParameterInfo[] parameters, object[] args) {
		int count = parameters.Length;
		if (count == args.Length + 1 && parameters[count - 1].ParameterType == typeof(PhotonMessageInfo)) {
			count--;
		}
		if (count != args.Length) {
			return false;
		}
		for (int i = 0; i < count; i++) {
			Type type = parameters[i].ParameterType;
			if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i])) {
				return false;
			}
		}
		return true;
	}

	void Awake() {
		Register();
	}

	void OnDestroy() {
		Unregister();
	}

	void Register() {
		if (viewIdField != 0) {
			views[viewIdField] = this;
		}
	}

	void Unregister() {
		PhotonView view;
		if (views.TryGetValue(viewIdField, out view) && ReferenceEquals(view, this)) {
			views.Remove(viewIdField);
		}
	}

	public override string ToString() {
		return "View " + viewID + " on " + (this != null ? gameObject.name : "destroyed");
	}
}
