/*
 * Shows a text alert whose label is filled once, on the first OnUpdate, so content set after
 * creation still appears; doClose notifies onAlertClose before hiding.
 */
using UnityEngine;


public class AlertText : ScenesBase
{
		
		public GameObject mLblContent;
		public string content;

		public  OnAlertTextClose onAlertClose;
		private bool mUpdate = true;

		public override void OnUpdate ()
		{
			if(mUpdate)
			{
				NGUIUtil.setLblContent(mLblContent, content);
				mUpdate = false;
			}
		}
		
		public void doClose ()
		{
			
			if (onAlertClose != null)
			{
				onAlertClose(gameObject);
			}
			ScenesBase.hideDialog();

		}
		
		public delegate void OnAlertTextClose (GameObject go);
	
}
