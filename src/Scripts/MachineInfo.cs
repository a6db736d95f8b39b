/*
 * Dialog that shows an image loaded from imgUrl. OnStart shows the loading indicator and arms a
 * one-time request. The next OnUpdate with a non-empty URL asks ImageCache for the texture, and
 * when one arrives the indicator is hidden and the texture is applied.
 */
using JsonFx.Json;
using UnityEngine;


public class MachineInfo : ScenesBase
{
	public GameObject mGOSprtContent;
	public GameObject mGOLoading;
	
	private string mImgUrl;
	public string imgUrl 
	{
		get
		{
			return mImgUrl;
		}
		set
		{
			mImgUrl = value;
		}
	}

	public override void OnStart()
	{
		mGOLoading.SetActiveRecursively(true);
		mUpdate = true;
	}

	private bool mUpdate = true;
	public override void OnUpdate()
	{
		if (mUpdate && imgUrl != null && imgUrl.Length > 0) {
			ImageCache.get(this.gameObject, imgUrl, delegate(Texture2D tt, object tag) {
				if (tt != null) {
					mGOLoading.SetActiveRecursively(false);
					NGUIUtil.setTextureContent(mGOSprtContent, tt);
				}
			});			
			// Cleared at once, so later frames do not request again, even if the texture never
			// arrives.
			mUpdate = false;
		}

	}
	
	public void doClose()
	{
		hideDialog();
	}	
}
