// Stand-in for the Facebook SDK's FBResult: what a call answered, as text, or its error.
namespace Facebook
{
	public class FBResult
	{
		public string Text { get; private set; }
		public string Error { get; private set; }
		// The account this login signs in, if it does.
		internal string[] account;

		internal FBResult(string text, string error)
		{
			Text = text;
			Error = error;
		}
	}
}
