// Host-side view of the GameAnalytics stand-in (no SDK counterpart): the design events the game sent, in order.
using System.Collections.Generic;

public static class GAHost
{
	public class DesignEvent
	{
		public string eventName;
		public float value;
		public float x;
		public float y;
		public float z;
	}

	internal static readonly List<DesignEvent> designEvents = new List<DesignEvent>();

	public static IList<DesignEvent> DesignEvents { get { return designEvents.AsReadOnly(); } }

	public static void Reset() { designEvents.Clear(); }
}
