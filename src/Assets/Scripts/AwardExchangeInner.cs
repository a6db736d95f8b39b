/*
 * Shows one award offer held in the static mAwardToy: its name, description and image, plus up to
 * eight required-toy slots, each with an owned/required count, an icon and a lock overlay for toys
 * above the user's level. Start hides every lock overlay first. Update then calls initUi once, on
 * the first frame where mAwardToy is non-null. initUi and setLabelColor work out mExchange
 * together, and mExchange picks the exchange button sprite. Icons load asynchronously through
 * ImageCache, and setIconColor finishes each slot when its image arrives.
 */
using System;
using UnityEngine;
using static WeltelixAPI;
using JsonFx.Json;

public class AwardExchangeInner : MonoBehaviour {

	/// <summary>
	/// Static, so it is assigned from outside the panel; Update waits for it to be non-null, and
	/// the icon callbacks read it when each image arrives, not when it was requested.
	/// </summary>
	public static TeldalinAwardToy mAwardToy;
	
	/// <summary>
	/// Read once, when the component is created; a toy whose toyLevel is null or above this value
	/// counts as locked in setLabelColor and setIconColor.
	/// </summary>
	private int userLevel = (int)UserManager.getUserLevel();
	/// <summary>
	/// Cleared after the first initUi; setting it back to true redraws from the current mAwardToy
	/// on the next frame.
	/// </summary>
	public bool mUpdate = true;
	/// <summary>
	/// Outcome of initUi: true only if every slot with a non-zero min has a non-zero count of at
	/// least min and no such slot's toy is locked.
	/// </summary>
	public bool mExchange = false;
	public bool mExchangeAward = true;
	public bool mMapToy = true;
	public bool mUserAccount = false;
	public bool isPhoneNum = false;
	public bool isUserAddr = false;
	public GameObject award;
	public GameObject name;
	public GameObject desc;
	
	public GameObject exchangeButton;
	
	public GameObject mTarget;
	
	public GameObject toyIcon0;
	public GameObject toyIcon1;
	public GameObject toyIcon2;
	public GameObject toyIcon3;
	public GameObject toyIcon4;
	public GameObject toyIcon5;
	public GameObject toyIcon6;
	public GameObject toyIcon7;
	
	public GameObject toyLabel0;
	public GameObject toyLabel1;
	public GameObject toyLabel2;
	public GameObject toyLabel3;
	public GameObject toyLabel4;
	public GameObject toyLabel5;
	public GameObject toyLabel6;
	public GameObject toyLabel7;
	
	/// <summary>
	/// Lock overlays, one per slot; initSuo hides them all and setIconColor shows the ones for
	/// locked toys.
	/// </summary>
	public GameObject suo0;
	public GameObject suo1;
	public GameObject suo2;
	public GameObject suo3;
	public GameObject suo4;
	public GameObject suo5;
	public GameObject suo6;
	public GameObject suo7;
	
	public GameObject toyLevel0;
	public GameObject toyLevel1;
	public GameObject toyLevel2;
	public GameObject toyLevel3;
	public GameObject toyLevel4;
	public GameObject toyLevel5;
	public GameObject toyLevel6;
	public GameObject toyLevel7;
	
	public void setTarget(GameObject t) {
		mTarget = t;
	}
	
	void Start() {
		AudioMgr.configSceneButtonSound();
		initSuo();
		Debug.Log("AwardExchangeInner Start");
	}
	
	void Update() {
		if (mUpdate && mAwardToy != null) {
			initUi();
			mUpdate = false;
		}
	}
	
	/// <summary>
	/// mTarget must have been set through setTarget first; it is sent CloseToysPanel.
	/// </summary>
	void back() {
		mTarget.SendMessage("CloseToysPanel");
	}
	
	void initUi() {
		int nowTotal = 0;
		int minTotal = 0;
		if(name != null && desc != null) {
			NGUIUtil.setLblContent(name, mAwardToy.awardGoodName);
			NGUIUtil.setLblContent(desc, mAwardToy.awardGoodDesc);
		}
		
		// The award image is requested only for a non-empty URL; the texture is applied to award
		// when ImageCache calls back.
		if(mAwardToy.awardDescUrl != null && mAwardToy.awardDescUrl.Length > 0) {
			ImageCache.get(gameObject, mAwardToy.awardDescUrl,
				delegate(Texture2D tt, System.Object obj) {
					NGUIUtil.setTextureContent(award, tt);
				}
			);
		}
		
		if (mAwardToy.min0 != null) {
			if (mAwardToy.min0.Value != 0) {
				
				int count = (mAwardToy.nowToy0 == null) ? 0 : mAwardToy.nowToy0.Value;
				// The first counted slot (minTotal still 0) sets mExchange afresh, and each later
				// slot can only keep it true; e.g. min0 2 / count 3 gives true, then min1 1 /
				// count 0 gives false, and min2 1 / count 5 stays false because minTotal is
				// already 3.
				mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min0.Value;   // all slots decide
				
				nowTotal += count;
				minTotal += mAwardToy.min0.Value;
				
				// Can clear mExchange even when the count is enough, if the toy is locked;
				// awardToy0 must be non-null here since its toyLevel is read.
				setLabelColor(toyLabel0, mAwardToy.awardToy0, count, mAwardToy.min0.Value);
			}
		}
		
		if (mAwardToy.min1 != null) {
			if (mAwardToy.min1.Value != 0) {
				
				int count = (mAwardToy.nowToy1 == null) ? 0 : mAwardToy.nowToy1.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min1.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min1.Value;
				
				setLabelColor(toyLabel1, mAwardToy.awardToy1, count, mAwardToy.min1.Value);
			}
		}
		
		if (mAwardToy.min2 != null) {
			if (mAwardToy.min2.Value != 0) {
				
				int count = (mAwardToy.nowToy2 == null) ? 0 : mAwardToy.nowToy2.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min2.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min2.Value;
				
				setLabelColor(toyLabel2, mAwardToy.awardToy2, count, mAwardToy.min2.Value);
			}
		}
		
		if (mAwardToy.min3 != null) {
			if (mAwardToy.min3.Value != 0) {
				
				int count = (mAwardToy.nowToy3 == null) ? 0 : mAwardToy.nowToy3.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min3.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min3.Value;
				
				setLabelColor(toyLabel3, mAwardToy.awardToy3, count, mAwardToy.min3.Value);
			}
		}
		
		if (mAwardToy.min4 != null) {
			if (mAwardToy.min4.Value != 0) {
				
				int count = (mAwardToy.nowToy4 == null) ? 0 : mAwardToy.nowToy4.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min4.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min4.Value;
				
				setLabelColor(toyLabel4, mAwardToy.awardToy4, count, mAwardToy.min4.Value);
			}
		}
		
		if (mAwardToy.min5 != null) {
			if (mAwardToy.min5.Value != 0) {
				
				int count = (mAwardToy.nowToy5 == null) ? 0 : mAwardToy.nowToy5.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min5.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min5.Value;
				
				setLabelColor(toyLabel5, mAwardToy.awardToy5, count, mAwardToy.min5.Value);
			}
		}
		
		if (mAwardToy.min6 != null) {
			if (mAwardToy.min6.Value != 0) {
				
				int count = (mAwardToy.nowToy6 == null) ? 0 : mAwardToy.nowToy6.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min6.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min6.Value;
				
				setLabelColor(toyLabel6, mAwardToy.awardToy6, count, mAwardToy.min6.Value);
			}
		}
		
		if (mAwardToy.min7 != null) {
			if (mAwardToy.min7.Value != 0) {
				
				int count = (mAwardToy.nowToy7 == null) ? 0 : mAwardToy.nowToy7.Value;
                mExchange = (minTotal == 0 || mExchange) && count != 0 && count >= mAwardToy.min7.Value;
				
				nowTotal += count;
				minTotal += mAwardToy.min7.Value;
				
				setLabelColor(toyLabel7, mAwardToy.awardToy7, count, mAwardToy.min7.Value);
			}
		}
		
		// Icon requests start only after every count is checked, and their callbacks never touch
		// mExchange; only slots whose toy has an icon URL get an icon or lock overlay.
		if(mAwardToy.awardToy0 != null && mAwardToy.awardToy0.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy0.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon0, suo0, tt, mAwardToy.awardToy0, toyLevel0);
				}
			);
		}
		
		if(mAwardToy.awardToy1 != null && mAwardToy.awardToy1.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy1.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon1, suo1, tt, mAwardToy.awardToy1, toyLevel1);
				}
			);
		}
		
		if(mAwardToy.awardToy2 != null && mAwardToy.awardToy2.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy2.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon2, suo2, tt, mAwardToy.awardToy2, toyLevel2);
				}
			);
		}
		
		if(mAwardToy.awardToy3 != null && mAwardToy.awardToy3.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy3.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon3, suo3, tt, mAwardToy.awardToy3, toyLevel3);
				}
			);
		}
		
		if(mAwardToy.awardToy4 != null && mAwardToy.awardToy4.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy4.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon4, suo4, tt, mAwardToy.awardToy4, toyLevel4);
				}
			);
		}
		
		if(mAwardToy.awardToy5 != null && mAwardToy.awardToy5.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy5.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon5, suo5, tt, mAwardToy.awardToy5, toyLevel5);
				}
			);
		}
		
		if(mAwardToy.awardToy6 != null && mAwardToy.awardToy6.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy6.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon6, suo6, tt, mAwardToy.awardToy6, toyLevel6);
				}
			);
		}
		
		if(mAwardToy.awardToy7 != null && mAwardToy.awardToy7.midIconUrl != null) {
			ImageCache.get(gameObject, mAwardToy.awardToy7.midIconUrl,
				delegate(Texture2D tt, System.Object obj) {
					setIconColor(toyIcon7, suo7, tt, mAwardToy.awardToy7, toyLevel7);
				}
			);
		}
		
		// Decided synchronously, before any icon arrives; if no slot has a non-zero min, mExchange
		// keeps its previous value (false on a fresh panel), which gives reward2.
		if(mExchange) {
			NGUIUtil.setSpriteContent(exchangeButton, "reward");
		} else {
			NGUIUtil.setSpriteContent(exchangeButton, "reward2");
		}
	}
	
	/// <summary>
	/// Shows count/min and wraps the count in NGUI red colour tags when it is zero or below min,
	/// e.g. count 1, min 3 gives [FF0000]1[-]/3. A shortfall or a locked toy clears mExchange; it
	/// never sets mExchange to true.
	/// </summary>
	void setLabelColor(GameObject name, Toy toy, int count, int min) {
		if(toy.toyLevel != null && toy.toyLevel.Value <= userLevel) {
			if(count == 0|| count < min) {
				NGUIUtil.setLblContent(name, "[FF0000]"+count+"[-]/"+min);
				mExchange = false;
			} else {
				NGUIUtil.setLblContent(name, count+"/"+min);
			}
		} else {
			mExchange = false;
			if(count == 0|| count < min) {
				NGUIUtil.setLblContent(name, "[FF0000]"+count+"[-]/"+min);
			} else {
				NGUIUtil.setLblContent(name, count+"/"+min);
			}
		}
	}
	
	/// <summary>
	/// An unlocked toy just gets its texture; a locked one also gets a level label, a visible lock
	/// sprite and a dimmed icon.
	/// </summary>
	void setIconColor(GameObject icon, GameObject suo, Texture2D tt, Toy toy, GameObject toyLevel) {
		if(toy.toyLevel != null && toy.toyLevel.Value <= userLevel) {
			NGUIUtil.setTextureContent(icon, tt);
		} else {
			// Shows the stored level plus one, or Lv1 when toyLevel is null; e.g. toyLevel 4 gives
			// Lv5.
			NGUIUtil.setLblContent(toyLevel, "Lv"+(toy.toyLevel != null ? toy.toyLevel.Value+1 : 1));
			suo.SetActiveRecursively(true);
			NGUIUtil.setSpriteContent(suo, "suo_1");
			// An equal RGB tint of about 0.65 at full alpha greys out the locked icon.
			NGUIUtil.setTextureContent(icon, tt, new Vector4(0.65098039215686275f, 0.65098039215686275f, 0.65098039215686275f, 1));
		}
	}
	
	/// <summary>
	/// Called from Start so every overlay begins hidden; all eight fields must be assigned in the
	/// scene.
	/// </summary>
	void initSuo() {
		suo0.SetActiveRecursively(false);
		suo1.SetActiveRecursively(false);
		suo2.SetActiveRecursively(false);
		suo3.SetActiveRecursively(false);
		suo4.SetActiveRecursively(false);
		suo5.SetActiveRecursively(false);
		suo6.SetActiveRecursively(false);
		suo7.SetActiveRecursively(false);
	}
}
