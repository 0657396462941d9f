// Part of the Soomla store stand-in (no SDK counterpart): carries the market's answer to a purchase over to
// the next frame, on an object of its own that outlives level loads and goes once it has answered.
using System;
using UnityEngine;

namespace Soomla.Store
{
	internal class MarketAnswer : MonoBehaviour
	{
		Action answer;

		internal static void Next(Action answer)
		{
			GameObject go = new GameObject("Soomla market answer");
			DontDestroyOnLoad(go);
			go.AddComponent<MarketAnswer>().answer = answer;
		}

		internal static void DropAll()
		{
			foreach (MarketAnswer m in FindObjectsOfType<MarketAnswer>())
			{
				m.answer = null;
				Destroy(m.gameObject);
			}
		}

		void Update()
		{
			Destroy(gameObject);
			Action a = answer;
			answer = null;
			if (a != null) a();
		}
	}
}
