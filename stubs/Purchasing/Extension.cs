// Stand-in for Unity IAP (UnityEngine.Purchasing.Extension): the store module interface.
namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}
