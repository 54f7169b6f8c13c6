/*
 * Keeps the screen awake, and schedules Android notifications by passing ID, title, text and delay
 * in minutes to a Java receiver's static method.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    private void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static void SetNotification(int ID, string title, string description, int delayInMinutes)
    {
        AndroidJavaObject alarmReceiver = new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
        alarmReceiver.CallStatic("setNotification", new object[] { ID, title, description, delayInMinutes });
    }
}
