/*
 * Declares a contract with an Init call and a Purchase hook that receives Unity IAP
 * PurchaseEventArgs.
 */
using UnityEngine.Purchasing;

namespace DorbeRo.Managers.GuruTraff {
	public interface IGuruTraffAnalyticManager
	{
		void Init();
		void Purchase(PurchaseEventArgs eventArgs);
	}
}
