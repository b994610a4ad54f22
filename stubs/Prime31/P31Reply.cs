// Stand-in for the way Prime31's plug-ins answer: the native side's reply reaches the scripts on a later frame,
// through a message to a hidden object. Here each answer is one hidden object that gives it on the next frame
// and removes itself.
using System;
using UnityEngine;

namespace Prime31
{
	internal class P31Reply : MonoBehaviour
	{
		Action reply;

		internal static void Send(Action reply)
		{
			GameObject go = new GameObject("Prime31 reply");
			DontDestroyOnLoad(go);
			go.AddComponent<P31Reply>().reply = reply;
		}

		void Update()
		{
			Destroy(gameObject);
			reply();
		}
	}
}
