// Stand-in for Unity IAP (UnityEngine.Purchasing.Security): receipt validation, which the game does not
// use; the placeholder only lets `using UnityEngine.Purchasing.Security;` compile.
namespace UnityEngine.Purchasing.Security
{
	internal static class Placeholder { }
}
