// Stand-in for Prime31's TwitterManager: the Twitter events the scripts subscribe to. A login raises
// loginSucceededEvent with the user's name on a later frame; nothing here fails.
using System;

namespace Prime31
{
	public static class TwitterManager
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<string> requestDidFailEvent;

		internal static void ReplyLoginSucceeded()
		{
			P31Reply.Send(() => { if (loginSucceededEvent != null) loginSucceededEvent("player"); });
		}
	}
}
