using System;
using System.Collections.Generic;
using System.Reflection;
using com.shephertz.app42.paas.sdk.csharp;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh player (engine, store, PlayerPrefs) and the game's static fields as they
/// were at start, so no test sees another's state.
/// </summary>
public abstract class GameTest
{
	static Dictionary<FieldInfo, object> initialStatics;

	protected GameTest()
	{
		Host.Reset();
		App42Server.Reset();
		Facebook.FacebookHost.Reset();
		Soomla.Store.SoomlaHost.Reset();
		GAHost.Reset();
		Android.App42PushService.Reset();
		RestoreStatics();
	}

	static void RestoreStatics()
	{
		// The snapshot is taken once, on the first test, and reused for every later one.
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(BasicInfo).Assembly.GetTypes())
			{
				// Open generic types are skipped because their static fields cannot be read
				// without type arguments.
				if (t.ContainsGenericParameters) continue;
				// Running the static constructor first makes the snapshot hold initialized values,
				// not defaults.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> p in initialStatics) p.Key.SetValue(null, p.Value);
	}

	protected static string AcctId { get { return BasicInfo.Instance.acctId; } }

	/// <summary>The stored documents of a collection, as JSON.</summary>
	protected static List<JSONObject> Stored(string collection)
	{
		List<JSONObject> r = new List<JSONObject>();
		foreach (var d in App42Server.Documents(GetStorageData.DB_NAME, collection)) r.Add(new JSONObject(d.GetJsonDoc()));
		return r;
	}

	protected static JSONObject StoredFor(string collection, string acctId)
	{
		// Gives the first match, or null when no document has that acctId.
		foreach (JSONObject j in Stored(collection)) if (j.getString("acctId") == acctId) return j;
		return null;
	}

	protected static void AssertNoErrors()
	{
		// The failure message carries only the first error.
		Assert.True(Host.Errors.Count == 0, Host.Errors.Count == 0 ? "" : Host.Errors[0].ToString());
	}

	/// <summary>Records what a load or save reports.</summary>
	protected class Reported : ResultCallBack
	{
		public readonly List<int> codes = new List<int>();
		public readonly List<bool> results = new List<bool>();
		public void onResult(bool success, Exception ex, int appErrorCode)
		{
			results.Add(success);
			codes.Add(appErrorCode);
		}
	}
}
