/*
 * Offers three card choices and a back action, and each one opens a new dialog from a prefab and
 * passes it the stored goods item. The three card actions differ only in the type number, 1, 2 or
 * 3, given to the input dialog. Back reopens the payment dialog for the same item. setGoodItem
 * must be called before any choice, otherwise the next dialog receives null.
 */
using UnityEngine;
using System.Security.Cryptography;

public class SelectCardDialog : ScenesBase
{
    private GoodItem mGoodItem;
	public void doMobile() 
	{
        GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/InputCardDialog"));
        InputCardDialog go = dialogShelf.GetComponent<InputCardDialog>();
        go.setType(1);
        // Here the dialog is switched in before its item is set, while the other two card actions
        // set the item first.
        ScenesManager.switchDialogItem(dialogShelf);
        go.setGoodItem(mGoodItem);

		Debug.Log("doMobile");
	}
	public void doUnicom() 
	{
        GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/InputCardDialog"));
        InputCardDialog go = dialogShelf.GetComponent<InputCardDialog>();
        go.setType(2);
        go.setGoodItem(mGoodItem);
        ScenesManager.switchDialogItem(dialogShelf);
		Debug.Log("Unicom");
	}
	public void doTelecom() 
	{
        GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/InputCardDialog"));
        InputCardDialog go = dialogShelf.GetComponent<InputCardDialog>();
        go.setType(3);
        go.setGoodItem(mGoodItem);
        ScenesManager.switchDialogItem(dialogShelf);
		Debug.Log("doTelecom");
	}
	public void doBack() 
	{
        GameObject dialogShelf = (GameObject)Instantiate(Resources.Load("Prefab/NewUI/PaymentDialog"));
        PaymentDialog go = dialogShelf.GetComponent<PaymentDialog>();
        go.setGoodItem(mGoodItem);
        ScenesManager.switchDialogItem(dialogShelf);
		Debug.Log("doBack");
	}
	public void doClose() 
	{
		// Closes without opening any other dialog.
		hideDialog();	
	}

    public void setGoodItem(GoodItem p) {
        mGoodItem = p;
    }
}
