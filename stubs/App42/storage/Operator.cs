// Stand-ins for the App42 SDK's storage Operator (query comparisons and AND/OR) and OrderByType.
namespace com.shephertz.app42.paas.sdk.csharp.storage
{
	public enum Operator
	{
		EQUALS,
		NOT_EQUALS,
		GREATER_THAN,
		LESS_THAN,
		GREATER_THAN_EQUALTO,
		LESS_THAN_EQUALTO,
		AND,
		OR
	}

	public enum OrderByType
	{
		ASCENDING,
		DESCENDING
	}
}
