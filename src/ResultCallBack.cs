/// <summary>
/// How a load or save of the player's data reports back: (true, null, -1) on success, and on failure
/// (false, the exception, its App42 error code), where code 0 means no connection.
/// </summary>
public interface ResultCallBack
{
	void onResult(bool success, System.Exception ex, int appErrorCode);
}
