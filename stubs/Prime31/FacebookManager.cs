// Stand-in for Prime31's FacebookManager: the Facebook session events the scripts subscribe to. The scripts
// never ask for a login, so neither event is raised.
using System;

namespace Prime31
{
	public static class FacebookManager
	{
		public static event Action sessionOpenedEvent;
		public static event Action<P31Error> loginFailedEvent;
	}
}
