// Stand-in for UnityEngine.Input: the touches and the mouse that the host puts in for each frame.
// ResetInputAxes hides them for the rest of the frame, so a tap that one script handled is not read again.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal class Frame
		{
			public Touch[] touches = new Touch[0];
			public Vector3 mousePosition;
			public bool mouseDown, mouseHeld, mouseUp;
		}

		internal static readonly Queue<Frame> queued = new Queue<Frame>();
		static Frame current = new Frame();
		static bool reset;
		static Vector3 lastMouse;

		internal static void BeginFrame()
		{
			current = queued.Count > 0 ? queued.Dequeue() : new Frame();
			if (current.mouseDown || current.mouseHeld || current.mouseUp) lastMouse = current.mousePosition;
			else current.mousePosition = lastMouse;
			reset = false;
		}

		internal static void Reset()
		{
			queued.Clear();
			current = new Frame();
			lastMouse = Vector3.zero;
			reset = false;
		}

		internal static Frame Current { get { return current; } }

		public static Touch[] touches { get { return reset ? new Touch[0] : (Touch[])current.touches.Clone(); } }
		public static int touchCount { get { return reset ? 0 : current.touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		public static Vector3 mousePosition { get { return current.mousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && !reset && (current.mouseHeld || current.mouseDown); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && !reset && current.mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !reset && current.mouseUp; }

		public static void ResetInputAxes() { reset = true; }
	}
}
