// Stand-in for the OneSignal push SDK: StartInit(...).HandleNotificationOpened(...).EndInit() starts it (logged); no notification arrives.
using UnityEngine;

public class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationOpened(OSNotificationOpenedResult result);

	public static OSInFocusDisplayOption inFocusDisplayType = OSInFocusDisplayOption.InAppAlert;

	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
	{
		return new UnityBuilder(appID);
	}

	public class UnityBuilder
	{
		readonly string appID;

		internal UnityBuilder(string appID)
		{
			this.appID = appID;
		}

		// no notification is ever opened here, so the handler is never called
		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate)
		{
			return this;
		}

		public void EndInit()
		{
			Debug.Log("OneSignal: started for app " + appID);
		}
	}
}
