// Stand-in for the OneSignal push SDK's OSNotificationOpenedResult: what a tapped notification hands over.
public class OSNotificationOpenedResult
{
}
