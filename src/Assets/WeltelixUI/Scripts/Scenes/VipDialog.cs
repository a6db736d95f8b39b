using UnityEngine;


using Telroro;

public class VipDialog : ScenesBase
{
 	public void doClose()
 	{
 		ScenesBase.hideDialog();  		
 	}
}
