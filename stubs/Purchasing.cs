// Stand-in for Unity IAP: GameMenuState.cs names this namespace in a using and calls nothing in it.
namespace UnityEngine.Purchasing
{
}
