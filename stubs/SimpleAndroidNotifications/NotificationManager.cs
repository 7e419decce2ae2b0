// Stand-in for Simple Android Notifications' NotificationManager: keeps notifications scheduled (logged) until CancelAll.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		static readonly List<NotificationParams> scheduled = new List<NotificationParams>();

		public static int SendCustom(NotificationParams notificationParams)
		{
			scheduled.Add(notificationParams);
			Debug.Log(string.Format("notification scheduled in {0:0} s: {1}", notificationParams.Delay.TotalSeconds, notificationParams.Title));
			return notificationParams.Id;
		}

		public static void CancelAll()
		{
			Debug.Log(string.Format("notifications cancelled: {0}", scheduled.Count));
			scheduled.Clear();
		}
	}
}
