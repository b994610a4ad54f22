// Stand-in for the way Appodeal's plug-in reports: an ad's events reach the scripts on later frames. Each shown
// ad makes one hidden object that gives its events, one a frame, then removes itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	internal class AppodealReply : MonoBehaviour
	{
		readonly Queue<Action> replies = new Queue<Action>();

		internal static void Send(params Action[] inOrder)
		{
			GameObject go = new GameObject("Appodeal reply");
			DontDestroyOnLoad(go);
			AppodealReply reply = go.AddComponent<AppodealReply>();
			foreach (Action a in inOrder)
				reply.replies.Enqueue(a);
		}

		void Update()
		{
			if (replies.Count > 0)
				replies.Dequeue()();
			if (replies.Count == 0)
				Destroy(gameObject);
		}
	}
}
