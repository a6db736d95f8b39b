/*
 * Fills one shelf slot with a level's name, icon and lock state. setLevel must be called before
 * Start runs, because Start reads mLevel, mUserLevel and userLevel. If mLevel is null, Start only
 * looks up the children and hides "boom". The icon texture arrives later through an ImageCache
 * callback. Clicks are passed on to the listener given to setOnClickListener.
 */
using UnityEngine;

public class MyToyLevelItem : MonoBehaviour {

	private bool mLocked = true;
	private bool mUpdate = true;

	private Level mLevel;
	private UserLevel mUserLevel;

	private GameObject name, icon, mark, moneyIcon, show;
	private GameObject locked;
	
	private GameObject light, boom;

	private int userLevel;

	private ShelfItemClickListener mClickListener;

	public void setLevel( UserLevel ulevel ){
		// Looks up the level definition from the user-level's type and number, and records the
		// current user's level for the unlock check in Start.
		mLevel = LevelManager.GetLevel ( ulevel.levelType.Value, ulevel.levelNum.Value );
		mUserLevel = ulevel;
		userLevel = UserManager.getUser ().level;
	}

	public void setOnClickListener( ShelfItemClickListener clickListener ){
		mClickListener = clickListener;		
	}

	/// <summary>
	/// Expects setOnClickListener to have been called before any click arrives.
	/// </summary>
	public void OnClick (){
		mClickListener.OnClick();
	}
	
	void Start () {
		// Each lookup expects a child with exactly this name. If FindChild returns null, reading
		// .gameObject throws.
		name 		= gameObject.transform.FindChild ("name").gameObject;
		icon 		= gameObject.transform.FindChild ("icon").gameObject;
		mark 		= gameObject.transform.FindChild ("mark").gameObject;
		moneyIcon 	= gameObject.transform.FindChild ("money_icon").gameObject;
		show 		= gameObject.transform.FindChild ("show").gameObject;
		locked 		= gameObject.transform.FindChild ("locked").gameObject;
		light 		= gameObject.transform.FindChild ("light").gameObject;
		boom		= gameObject.transform.FindChild ("boom").gameObject;

		boom.SetActiveRecursively(false);
		
		if( mUpdate && mLevel != null ){	// update level info
			
			icon.transform.localPosition = new Vector3(1,   25,     -1);
			name.transform.localPosition = new Vector3(0,   -80,     -1);
			
			UILabel nameLbl = name.GetComponent<UILabel>();
			nameLbl.pivot = UIWidget.Pivot.Center;
			Color c = new Vector4 (122 / 255.0f, 64/255.0f, 0/255.0f, 1);
			NGUIUtil.setLblContent( name, mLevel.name );

			// GOLD levels show toy8MidIconUrl and all other types show iconUrl. Both callbacks
			// scale the icon from the loaded texture's pixel dimensions before assigning it.
			if( mLevel.type.Value == Constants.LevelType.GOLD  ){
 				ImageCache.get( gameObject, mLevel.toy8MidIconUrl, delegate( Texture2D tt, object obj ){
					icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
					NGUIUtil.setTextureContent( icon, tt );
				});
			}else{
				ImageCache.get( gameObject, mLevel.iconUrl, delegate( Texture2D tt, object obj ){
					icon.transform.localScale = new Vector3(tt.height, tt.width, 0);
					NGUIUtil.setTextureContent( icon, tt );
				});
			}

			// The slot is unlocked when its level number is at most the user's level, or when
			// createDate is set and positive. For example, with user level 3, levelNum 2 is
			// unlocked, while levelNum 5 needs createDate > 0. A null levelNum makes the lifted
			// comparison false.
			if( mUserLevel.levelNum <= userLevel || (mUserLevel.createDate != null && mUserLevel.createDate.Value > 0) ){	// 已解锁
				locked.SetActiveRecursively(false);
			}else{														// 未解锁
				NGUIUtil.setSpriteContent( locked, "boss_lock" );
				locked.SetActiveRecursively(true);
			}

			mark.SetActiveRecursively(false);
			moneyIcon.SetActiveRecursively(false);
			show.SetActiveRecursively(false);
			light.SetActiveRecursively(false);
			
			mUpdate = false;
		}
	}
}
