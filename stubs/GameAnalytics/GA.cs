// Stand-in for GameAnalytics' GA: design events are recorded (GAHost.DesignEvents), not sent.
public static class GA
{
	public static readonly Services API = new Services();

	public class Services
	{
		public readonly DesignService Design = new DesignService();
	}

	public class DesignService
	{
		public void NewEvent(string eventName, float eventValue, float x, float y, float z)
		{
			GAHost.designEvents.Add(new GAHost.DesignEvent { eventName = eventName, value = eventValue, x = x, y = y, z = z });
		}
	}
}
