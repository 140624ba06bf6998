/*
 * A purchase button whose inappNumber picks an SKU, which it passes to the InAppBtn on the object
 * named OpenIAB.
 */
using UnityEngine;

public class InAppPurchased : MonoBehaviour {

	/// <summary>
	/// Values 0 to 3 select an SKU, and any other value does nothing.
	/// </summary>
	public int inappNumber;
	public int coins;
	public GameObject db;
	private Animator anim;
	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator>();
	}

	public void Clicked(){
		switch(inappNumber){
		case 0:

			// Only cases 0 and 1 record the inspector coins value in
			// AppController.inAppCoinsAdded.
			AppController.inAppCoinsAdded = coins;
			GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall(InAppBtn.SKU_10000_COINS);
			break;
		
		case 1:
			AppController.inAppCoinsAdded = coins;
			GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall(InAppBtn.SKU_50000_COINS);
			break;
		case 2:
			GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall(InAppBtn.SKU_100000_COINS);
			break;
		case 3:

			GameObject.Find("OpenIAB").GetComponent<InAppBtn>().PurchaseCall(InAppBtn.SKU_BUY_PRO);
			break;
			default:
			break;
			
		}
	}
}
