// Stand-in for UnityEngine.AsyncOperation: a level load that is done once the engine has switched scenes.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;
		public bool isDone { get { return finished; } }
		public float progress { get { return finished ? 1f : 0f; } }
	}
}
