// Stand-in for UnityEngine.Behaviour: a component that can be enabled or disabled (OnEnable/OnDisable).
using System;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[NonSerialized] bool wantEnabled = true;
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool isOn;
		[NonSerialized] internal bool started;

		public bool enabled
		{
			get { return wantEnabled; }
			set
			{
				if (wantEnabled == value) return;
				wantEnabled = value;
				if (owner != null) Engine.SyncBehaviour(this);
			}
		}

		public bool isActiveAndEnabled { get { return isOn; } }
	}
}
