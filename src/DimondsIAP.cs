/*
 * Connects the shop buttons to the purchase controller and turns completed purchases into rewards:
 * either diamonds are added to the saved total shown in dimondTextIAP, or the remove-ads flag is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class DimondsIAP : MonoBehaviour
{
		public Text dimondTextIAP;

		void OnEnable ()
		{
				// The handler is subscribed only while this object is enabled, so purchase events
				// never reach a disabled shop; the matching unsubscribe is in OnDisable.
				IPController.OnProductPurchasedAtIndex += OnProductPurchasedAtIndex;
		}

		void OnDisable ()
		{
				IPController.OnProductPurchasedAtIndex -= OnProductPurchasedAtIndex;
		}
	
		public void RestoreNoAds ()
		{
				IPController.instance.RestorePurchases ();
		}

		public void SelectDimondsIAP (int index)
		{
				IPController.instance.BuyItemAtIndex (index);
		}

		private void OnProductPurchasedAtIndex (int indexPurchasedProduct, string purchasedType)
		{
				// Product index to gem reward; index 0 removes the ads and any other index adds nothing.
				if (indexPurchasedProduct == 0) {
						PlayerPrefsX.SetBool (GameKeys.kPrefRemovedAds, true);
				} else if (indexPurchasedProduct == 1) {
						// Indexes 1 to 4 grant 400, 1000, 3000 and 5000 diamonds; indexes above 4
						// fall through with no reward.
						Dimond_IAP_Reward (400);
				} else if (indexPurchasedProduct == 2) {
						Dimond_IAP_Reward (1000);
				} else if (indexPurchasedProduct == 3) {
						Dimond_IAP_Reward (3000);
				} else if (indexPurchasedProduct == 4) {
						Dimond_IAP_Reward (5000);
				}
		}

		private void Dimond_IAP_Reward (int _dimondScore)
		{
				// Adds to the persisted total, so 120 saved plus 400 stores 520; the label is then
				// refreshed from the stored value.
				int dimondScore = PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0);
				dimondScore += _dimondScore;
				PlayerPrefs.SetInt (GameKeys.kPrefDimondScore, dimondScore);
				dimondTextIAP.text = string.Empty + PlayerPrefs.GetInt (GameKeys.kPrefDimondScore).ToString ();
		}
}
