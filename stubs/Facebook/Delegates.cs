// Stand-in for the Facebook SDK's callback types: init done, the game hidden or shown, and a call's result.
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}
