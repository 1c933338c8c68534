using System;
using UnityEngine.iOS;

public static class NotifHH {
	/// <summary>
	/// With reset, the scheduled notifications are cancelled first. When none is scheduled, the
	/// gift-ready notification is scheduled for when the gift's wait ends.
	/// </summary>
	public static void CheckNotif(bool reset){
		if(reset){
			NotificationServices.CancelAllLocalNotifications();
		}
		if(NotificationServices.scheduledLocalNotifications.Length == 0){
			LocalNotification notif = new LocalNotification();
			notif.fireDate = DateTime.Now.AddSeconds(GiftSystem.DifSecondsNotif());
			notif.alertBody = "Your gift is ready!";
			NotificationServices.ScheduleLocalNotification(notif);
		}
	}
}
