// Host-side control of the App42 stand-in (no SDK counterpart): the in-process store, the clock, a no-connection
// switch, and what the log, push and social services were sent. Only tests call it.
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace com.shephertz.app42.paas.sdk.csharp
{
	public static class App42Server
	{
		public class LogEntry
		{
			public string message;
			public string module;
			public string level;
		}

		public class DeviceToken
		{
			public string userName;
			public string deviceToken;
			public string deviceType;
		}

		// While set, every call fails with an App42Exception of code 0 (no connection).
		public static bool offline;
		// The next this-many calls fail so, then calls go through again (the game retries code 0 at once and
		// without end, which a lasting offline turns into endless recursion).
		public static int offlineCalls;
		// The server's clock: stamps createdAt/updatedAt and answers the timer service.
		public static Func<DateTime> clock = DefaultClock;

		static readonly List<LogEntry> logs = new List<LogEntry>();
		static readonly List<DeviceToken> deviceTokens = new List<DeviceToken>();
		static readonly List<Social> facebookLinks = new List<Social>();

		public static IList<LogEntry> Logs { get { return logs.AsReadOnly(); } }
		public static IList<DeviceToken> DeviceTokens { get { return deviceTokens.AsReadOnly(); } }
		public static IList<Social> FacebookLinks { get { return facebookLinks.AsReadOnly(); } }

		public static void Reset()
		{
			offline = false;
			offlineCalls = 0;
			clock = DefaultClock;
			logs.Clear();
			deviceTokens.Clear();
			facebookLinks.Clear();
			DocumentStore.Reset();
			App42API.apiKey = App42API.secretKey = App42API.loggedInUser = null;
			App42Log.debug = false;
		}

		// Stores a document as the game's own insert would (for other players' data); gives its docId.
		public static string InsertDocument(string dbName, string collectionName, string json)
		{
			return DocumentStore.Insert(dbName, collectionName, json).docId;
		}

		// Copies of a collection's documents, in insertion order (none if it does not exist).
		public static IList<Storage.JSONDocument> Documents(string dbName, string collectionName)
		{
			return DocumentStore.Snapshot(dbName, collectionName);
		}

		// Back-dates (or moves on) a document's updatedAt, e.g. for offline-time tests; false if there is no such doc.
		public static bool SetUpdatedAt(string dbName, string collectionName, string docId, DateTime updatedAt)
		{
			return DocumentStore.SetUpdatedAt(dbName, collectionName, docId, updatedAt);
		}

		static DateTime DefaultClock() { return DateTime.Now; }

		// The clock as local time.
		internal static DateTime Now()
		{
			DateTime now = clock();
			return now.Kind == DateTimeKind.Utc ? now.ToLocalTime() : now;
		}

		internal static void Record(LogEntry entry) { logs.Add(entry); }
		internal static void Record(DeviceToken token) { deviceTokens.Add(token); }
		internal static void Record(Social link) { facebookLinks.Add(link); }

		// Runs one service call: fails it with code 0 when offline, else does the work and answers its result, or the
		// App42Exception the work threw. The callback is called outside the work, so what it throws reaches the caller.
		internal static void Call(App42CallBack callBack, Func<object> work)
		{
			Exception failure = null;
			object response = null;
			if (offline || offlineCalls > 0)
			{
				if (offlineCalls > 0) offlineCalls--;
				failure = new App42Exception("No connection to the App42 server.", 0);
			}
			else
			{
				try { response = work(); }
				catch (App42Exception e) { failure = e; }
			}
			if (callBack == null) return;
			if (failure != null) callBack.OnException(failure);
			else callBack.OnSuccess(response);
		}
	}
}
