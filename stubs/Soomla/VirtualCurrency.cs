// Stand-in for the Soomla store's VirtualCurrency: a currency that packs give.
namespace Soomla.Store
{
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}
}
