/*
 * Draws one leaderboard row. AwardTop2 calls the setters before the row's first Update. initUi
 * then runs once, when mTopItem is set, and fills in the rank, name, avatar, the score for mType
 * and the VIP frame.
 */
using System;
using UnityEngine;
using static WeltelixAPI;

public class AwardTopItem2 : MonoBehaviour {
	
	public GameObject figure;
	public GameObject icon;
	public GameObject number;
	public GameObject top;
	public GameObject topLabel;
	public GameObject leftIcon;
	
	NewUserTop mTopItem;
	int mIndex;
	int mType;
	bool mUpdate = true;
	
	public void setTopItem(NewUserTop topItem) {
		mTopItem = topItem;
	}
	
	public void setIndex(int index) {
		// Stored one-based, so the row passed index 0 shows rank 1.
		mIndex = index + 1;
	}
	
	public void setType(int type) {
		mType = type;
	}
	
	void Start() {
		
	}

	void Update() {
		if (mUpdate && mTopItem != null) {
			initUi();
			mUpdate = false;
		}
	}
	
	void initUi() {
		NGUIUtil.setLblContent(top, mIndex+"");
		NGUIUtil.setLblContent(topLabel, mTopItem.userName+"");
		if(mTopItem.userFigure != null) {
			ImageCache.get(
				gameObject,
				mTopItem.userFigure, 
				delegate(Texture2D txtr, System.Object tag) {
					if (txtr != null) {
						NGUIUtil.setTextureContent(icon, txtr);
					}
				}
			);
		}
		
		// Type 1 shows totalToy, 2 totalGold and 3 totalExchange, each with its own icon; any
		// other type leaves number and leftIcon unchanged.
		if(mType == 1) {
			NGUIUtil.setLblContent(number, mTopItem.totalToy+"");
			NGUIUtil.setSpriteContent(leftIcon, "gemstone-02");
		}
		
		if(mType == 2) {
			NGUIUtil.setLblContent(number, mTopItem.totalGold+"");
			NGUIUtil.setSpriteContent(leftIcon, "gemstone-00");
		}
		
		if(mType == 3) {
			NGUIUtil.setLblContent(number, mTopItem.totalExchange+"");
			NGUIUtil.setSpriteContent(leftIcon, "gemstone-03");
		}
		
		// Levels 0 to 4 each choose a frame sprite; a higher level leaves figure unchanged.
		int userVip = getUserVip();
		if(userVip == 0) {
			NGUIUtil.setSpriteContent(figure, "figure_vip");
		}
		if(userVip == 1) {
			NGUIUtil.setSpriteContent(figure, "figure_vip1");
		}
		if(userVip == 2) {
			NGUIUtil.setSpriteContent(figure, "figure_vip2");
		}
		if(userVip == 3) {
			NGUIUtil.setSpriteContent(figure, "figure_vip3");
		}
		if(userVip == 4) {
			NGUIUtil.setSpriteContent(figure, "figure_vip4");
		}
	}
	
	public int getUserVip() {
		// Returns vip only while vip is positive and vipExpire, in milliseconds, is later than
		// now; otherwise 0. E.g. vip 3 that expired a second ago gives 0.
		if(mTopItem.vip > 0 && mTopItem.vipExpire > 0) {
			long now = Util.getCurrentTimeInMilliseconds();
			long subTime = mTopItem.vipExpire - now;
			if(subTime > 0) {
				return mTopItem.vip;
			}
		}
		return 0;
	}
}
