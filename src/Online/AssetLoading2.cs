/*
 * Downloads a list of assets into the local cache directory and shows percentage progress. It then
 * stores each asset's version in PlayerPrefs under its name and closes the loading dialog.
 * startAssetLoading loads the prefab, sets the list and total size, and shows it; Start then
 * begins the download.
 */
using UnityEngine;
using System.Collections.Generic;

public class AssetLoading2 : MonoBehaviour {
	public GameObject mGOProgressBar;
	private UISlider mUISlider;
	public GameObject mGOLbl;
	public List<AssetInfoResult> mAssetInfoList;
	public long totalSize;

	// Use this for initialization
	void Start ()
	{
		if (mGOProgressBar != null) {
			mUISlider = mGOProgressBar.GetComponent<UISlider>();
		}
		List<string> assetUrls = new List<string>();
		List<string> localPaths = new List<string>();
		if(mAssetInfoList != null) {
			foreach (AssetInfoResult air in mAssetInfoList)
			{
				assetUrls.Add (air.assetUrl);
				// The local target is the system extra directory, plus the cache path, plus the
				// asset's relative path.
				localPaths.Add (Util.getSystemExtraDir()+Constants.CACHE_PATH+air.localPath);
			}
			AssetManager.downloadAsset (assetUrls.ToArray(), localPaths.ToArray(), totalSize, null, ()=>{
			}, (long total, long curr)=>{
				if(mUISlider != null){
					// total*1f forces float division. Example: curr 512 of total 2048 gives 0.25,
					// which is displayed as "25.00%".
					mUISlider.sliderValue = curr/(total*1f);
					NGUIUtil.setLblContent(mGOLbl,(mUISlider.sliderValue*100f).ToString(".00")+"%");
				}
			}, ()=>{
				hideAssetLoading();
			}, ()=>{
				hideAssetLoading();
			});
		} else {
			hideAssetLoading();
		}
	}
	
	public void hideAssetLoading(){
		if (mAssetInfoList != null) {
			foreach (AssetInfoResult air in mAssetInfoList)
			{
				PlayerPrefs.SetString(air.assetName, air.assetVersion);
			}
		}
		PlayerPrefs.Save();
		ScenesManager2.dismissAssetLoadingDialog();
	}

	public static void startAssetLoading(List<AssetInfoResult> assetInfoList, long size){
		GameObject mGO = Util.LoadPrefab("Prefab/NewUI2/AssetLoading2");
		AssetLoading2 mAL = mGO.GetComponent<AssetLoading2>();
		mAL.mAssetInfoList = assetInfoList;
		mAL.totalSize = size;
		ScenesManager2.showAssetLoadingDialog(mGO, true);
	}
}
