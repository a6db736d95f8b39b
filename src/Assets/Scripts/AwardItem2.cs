/*
 * Shows one award item in a list row: its name, delivery text and an icon fetched asynchronously,
 * plus a show-off control whose visibility depends on the item's status fields. The owner supplies
 * the item with setGoodItem and, optionally, a target with setTarget. The row is filled on the
 * first Update after the item is set. A click opens a camera dialog that receives the same item
 * and target.
 */
using System;
using UnityEngine;

public class AwardItem2 : MonoBehaviour {

	public GameObject icon;
	public GameObject name;
	public GameObject status;
	public GameObject showOff;
	
	public GameObject mTarget;
	
	GoodItem mGoodItem;
	/// <summary>
	/// Cleared after the first fill, so a later setGoodItem call does not refresh the row.
	/// </summary>
	bool mUpdate = true;

	public void setGoodItem(GoodItem goodItem) {
		mGoodItem = goodItem;
	}
	
	public void setTarget(GameObject target) {
		mTarget = target;
	}
	
	void Start() {
	
	}

	void Update() {
		if (mUpdate && mGoodItem != null) {
			initUi();
			mUpdate = false;
		}
	}
	
	void initUi() {
		AwardGoodButton goodButton = showOff.GetComponent<AwardGoodButton>();
		
		NGUIUtil.setLblContent(name, mGoodItem.name);
		NGUIUtil.setLblContent(status, mGoodItem.send);
		ImageCache.get(
			gameObject, 
			mGoodItem.iconUrl, 
			delegate(Texture2D txtr, System.Object tag) {
				// A null texture leaves the icon as it was.
				if (txtr != null) {
					NGUIUtil.setTextureContent(icon, txtr);
				}
			}
		);
		// Shown only when status is 1 and showOffStatus is -1. A showOffStatus outside -1 to 2
		// leaves the control as it was.
		if(mGoodItem.status != null && mGoodItem.status.Value == 1) {
			if(mGoodItem.showOffStatus == -1) {
				showOff.SetActiveRecursively(true);
			} else if(mGoodItem.showOffStatus == 0) {
				showOff.SetActiveRecursively(false);
			} else if(mGoodItem.showOffStatus == 1) {
				showOff.SetActiveRecursively(false);
			} else if(mGoodItem.showOffStatus == 2) {
				showOff.SetActiveRecursively(false);
			}
		} else {
			showOff.SetActiveRecursively(false);
		}
	}
	
	void doClick(int index) {
		toCamera();
	}
	
	void toCamera() {
		GameObject camerObject = Instantiate(Resources.Load("Prefab/NewUI2/AwardCamerDialog1")) as GameObject;
		if(camerObject != null) {
			
			camerObject.name = "AwardCamerDialog1";
			AwardCamerDialog2 photo = camerObject.GetComponent<AwardCamerDialog2>();
			photo.setGoodItem(mGoodItem);
			photo.setTarget(mTarget);
			
			// Resetting the local transform after parenting puts the dialog at the container's
			// origin at unit scale.
			NGUIUtil.updateLayers(camerObject, ScenesManager2.mDialogContainer.layer);
			camerObject.transform.parent = ScenesManager2.mDialogContainer.transform;
			camerObject.transform.localScale = new Vector3(1, 1, 1);
			camerObject.transform.localRotation = Quaternion.identity;
			camerObject.transform.localPosition = new Vector3(0, 0, 0);
		}
	}
}
