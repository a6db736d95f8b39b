/*
 * Static helpers for NGUI widgets: each one fetches one component from the given GameObject and
 * reads or writes one of its properties. When the GameObject is null or the component is missing,
 * setters do nothing and getters return a default of null, false or 0f. Only setClickedIcon
 * creates the component when it is absent. Every other method depends on the object already
 * carrying the component. The methods share no state and need no call order.
 */
using UnityEngine;

public class NGUIUtil {
	/// <summary>
	/// 设置图片按钮点击后显示的图片
	/// </summary>
	/// <param name="go"></param>
	/// <param name="sprtName"></param>
	public static void setClickedIcon(GameObject go, string sprtName) {
		if (null != go) {
			// UIButtonIcon is added on first use so the pressed sprite name can always be stored.
			// A null sprtName is stored as given.
			UIButtonIcon uiicon = go.GetComponent<UIButtonIcon>();
			if (null == uiicon) {
				uiicon = go.AddComponent<UIButtonIcon>();
			}
			uiicon.pressSprtName = sprtName;
		}
	}

	/// <summary>
	/// 设置列表中widget的颜色值
	/// </summary>
	/// <param name="go"></param>
	/// <param name="color"></param>
	public static void setWidgetColor(GameObject go, Color color) {
		if (null != go) {
			UIWidget widget = go.GetComponent<UIWidget>();
			if (null != widget) {
				widget.color = color;
			}
		}
	}

	/// <summary>
	/// 设置label文本
	/// </summary>
	/// <param name="go"></param>
	/// <param name="value"></param>
	public static void setLblContent(GameObject go, string value) {
		// A null value is ignored and the current text stays. An empty string is applied and
		// clears the label.
		if (null != go && value != null) {
			UILabel lbl = go.GetComponent<UILabel>();
			if (null != lbl) {
				lbl.text = value;
			}
		}
	}
	
	/// <summary>
	/// 设置输入框文本
	/// </summary>
	/// <param name="go"></param>
	/// <param name="value"></param>
	public static void setIptContent(GameObject go, string value) {
		// Same rule as setLblContent: null leaves the input's text unchanged.
		if (null != go && value != null) {
			UIInput lbl = go.GetComponent<UIInput>();
			if (null != lbl) {
				lbl.text = value;
			}
		}
	}
	
	/// <summary>
	/// 设置.bundle文件
	/// </summary>
	/// <param name="go"></param>
	/// <param name="texture"></param>
	public static void setTextureContent(GameObject go, Texture2D texture) {
		if (null != go) {
			UITexture icon = go.GetComponent<UITexture>();
			if (null != icon) {
				// A null texture removes the material instead of assigning a texture, so the
				// UITexture shows nothing.
				if (null == texture) {
					icon.material = null;
				} else {
					// Each call builds a new Material with the "Unlit/Transparent Colored" shader.
					// Because of this, UITextures set through here never share a material, and
					// changing one leaves the others alone.
					icon.material = new Material(Shader.Find("Unlit/Transparent Colored")); 
					icon.material.mainTexture = texture;
				}
			}
		}
	}

	/// <summary>
	/// 设置.bundle文件
	/// </summary>
	/// <param name="go"></param>
	/// <param name="texture"></param>
	public static void setTextureContentWithPixelPerfect(GameObject go, Texture2D texture) {
		if (null != go) {
			UITexture icon = go.GetComponent<UITexture>();
			if (null != icon) {
				if (null == texture) {
					icon.material = null;
				} else {
					icon.material = new Material(Shader.Find("Unlit/Transparent Colored")); 
					icon.material.mainTexture = texture;
					// MakePixelPerfect sizes the widget from the texture now on the material, so
					// it has to come after the mainTexture assignment.
					icon.MakePixelPerfect();
				}
			}
		}
	}

	/// <summary>
	/// 设置.bundle文件
	/// </summary>
	/// <param name="go"></param>
	/// <param name="texture"></param>
	public static void setTextureContentAsMakePixel(GameObject go, Texture2D texture) {
		if (null != go) {
			UITexture icon = go.GetComponent<UITexture>();
			if (null != icon) {
				if (null == texture) {
					icon.material = null;
				} else {
					icon.material = new Material(Shader.Find("Unlit/Transparent Colored")); 
					icon.material.mainTexture = texture;
				}
			}
		}
	}

	/// <summary>
	/// 设置.Material文件
	/// </summary>
	/// <param name="go"></param>
	/// <param name="materialPath"></param>
	public static void setTextureContentAsMaterial(GameObject go, string materialPath) {
		if (null != go) {
			UITexture icon = go.GetComponent<UITexture>();
			if (null != icon) {
				// Resources.Load returns null when nothing exists at materialPath, and the "as
				// Material" cast gives null for an asset of another type. In either case the
				// UITexture's material is cleared.
				icon.material = Resources.Load(materialPath) as Material;
			}
		}
	}

	/// <summary>
	/// 设置.bundle文件
	/// </summary>
	/// <param name="go"></param>
	/// <param name="texture"></param>
	/// <param name="color"></param>
	public static void setTextureContent(GameObject go, Texture2D texture, Color color) {
		if (null != go) {
			UITexture icon = go.GetComponent<UITexture>();
			if (null != icon) {
				if (null == texture) {
					icon.material = null;
				} else {
					icon.material = new Material(Shader.Find("Unlit/Transparent Colored")); 
					// The tint goes on the widget's color, not on the material, and only when a
					// texture is given. A null texture leaves the previous color in place.
					icon.color = color;
					icon.material.mainTexture = texture;
				}
			}
		}
	}
	
	/// <summary>
	/// 设置精灵图片
	/// </summary>
	/// <param name="go"></param>
	/// <param name="name"></param>
	public static void setSpriteContent(GameObject go, string name) {
		if (null != go && name != null) {
			UISprite icon = go.GetComponent<UISprite>();
			if (null != icon) {
				icon.spriteName = name;
				// This resizes the sprite to the pixel size of the sprite just set. The NotPerfect
				// variants skip this call so the widget keeps the size it already has.
				icon.MakePixelPerfect();
			}
		}
	}

	/// <summary>
	/// 设置精灵图片
	/// </summary>
	/// <param name="go"></param>
	/// <param name="name"></param>
	public static void setSlicedSpriteContentNotPerfect(GameObject go, string name) {
		if (null != go && name != null) {
			UISlicedSprite icon = go.GetComponent<UISlicedSprite>();
			if (null != icon) {
				icon.spriteName = name;
			}
		}
	}

	/// <summary>
	/// Same lookup and null rules as setSpriteContent, but the widget keeps its current size
	/// because MakePixelPerfect is not called.
	/// </summary>
	public static void setSpriteContentNotPerfect(GameObject go, string name) {
		if (null != go && name != null) {
			UISprite icon = go.GetComponent<UISprite>();
			if (null != icon) {
				icon.spriteName = name;
			}
		}
	}

	/// <summary>
	/// 立即使一个按钮不可以被点击，由于过渡状态(EnableCollider)的延长，无法立MASK的缘故
	/// </summary>
	/// <param name="go"></param>
	public static void unableBtn(GameObject go) {
		if (null != go) {
			BoxCollider collider = go.GetComponent<BoxCollider>();
			if (null != collider) {
				// Removing the BoxCollider stops NGUI's raycast from hitting the button. Unity
				// destroys it at the end of the current frame, and nothing here adds it back.
				Object.Destroy(collider);
			}
		}
	}

	/// <summary>
	/// grid与table的刷新导致界面的不规则显示，可以采用此方法，参阅UI.exRefreshList
	/// </summary>
	/// <param name="go"></param>
	public static void repositionGridList(GameObject go) {
		if (null != go) {
			UIGrid grid = go.GetComponent<UIGrid>();
			if(null != grid) {
				grid.Reposition();
			}
		}
	}
	/// <summary>
	/// 不立即执行
	/// </summary>
	/// <param name="go"></param>
	public static void repositionTable(GameObject go) {
		if (null != go) {
			UITable table = go.GetComponent<UITable>();
			if(null != table) {
				table.Reposition();
			}
		}
	}
	/// <summary>
	/// 立即执行
	/// </summary>
	/// <param name="go"></param>
	public static void repositionTableNow(GameObject go) {
		if (null != go) {
			UITable table = go.GetComponent<UITable>();
			if(null != table) {
				// This only raises UITable's repositionNow flag instead of calling Reposition, so
				// the table applies the layout itself on its own update.
				table.repositionNow=true;
			}
		}
	}

	/// <summary>
	/// 获取输入框中的字符
	/// </summary>
	/// <param name="go"></param>
	/// <returns></returns>
	public static string getInputValue(GameObject go, string defaultStr = null) {
		if (null != go) {
			UIInput lbl = go.GetComponent<UIInput>();
			if (null != lbl) {
				// null is returned when go or its UIInput is missing.
				return lbl.text;
			}
		}
		return null;
	}

	public static string getLabelValue(GameObject go, string defaultStr = null) {
		if (null != go) {
			UILabel lbl = go.GetComponent<UILabel>();
			if (null != lbl) {
				// null is returned when go or its UILabel is missing.
				return lbl.text;
			}
		}
		return null;
	}

	/// <summary>
	/// 设置整个物体的层
	/// </summary>
	/// <param name="go"></param>
	/// <param name="layer"></param>
	public static void updateLayers(GameObject go, int layer)
	{ 
		// Each GameObject that UnityUtil.Visit passes to the callback gets the layer, and null
		// entries are skipped.
		UnityUtil.Visit(go, (GameObject innerGo) =>
       	{
		   	if( null != innerGo )
			{
				innerGo.layer = layer;
			}
		   	return false;
       	});
	}

	/// <summary>
	/// 设置CheckBox的默认状态
	/// </summary>
	/// <param name="go"></param>
	/// <param name="check"></param>
	public static void setCheckBoxStatus(GameObject go, bool check) {
		if (null != go) {
			UICheckbox chkbox = go.GetComponent<UICheckbox>();
			if (null != chkbox) {
				// Both fields are set so the checkbox's initial-state field and its live state
				// hold the same value.
				chkbox.startsChecked = check;
				chkbox.isChecked = check;
			}
		}
	}

	/// <summary>
	/// 获取CheckBox的当前的状态
	/// </summary>
	/// <param name="go"></param>
	/// <returns></returns>
	public static bool getCheckBoxStatus(GameObject go) {
		bool check = false;
		if (null != go) {
			UICheckbox chkbox = go.GetComponent<UICheckbox>();
			if (null != chkbox) {
				check = chkbox.isChecked;
			}
		}
		// false is also returned when go or its UICheckbox is missing, so that case looks the same
		// as an unchecked box.
		return check;
	}
	
	/// <summary>
	/// 设置视口的大小为指定的大小
	/// </summary>
	/// <param name="go"></param>
	/// <param name="size"></param>
	public static void setViewportSize(GameObject go, float size) {
		if (null != go) {
			UIViewport viewport = go.GetComponent<UIViewport>();
			if (null != viewport) {
				viewport.fullSize = size;
			}
		}
	}

	/// <summary>
	/// 设置Widget的大小
	/// </summary>
	/// <param name="go"></param>
	/// <param name="width"></param>
	/// <param name="height"></param>
	public static void setWidgetSize(GameObject go, float width, float height) {
		if (null != go) {
			UIWidget widget = go.GetComponent<UIWidget>();
			if (null != widget) {
				// The size goes into the transform's local scale. For example, width 200 and
				// height 40 give localScale (200, 40, 1), replacing any earlier z scale.
				widget.transform.localScale = new Vector3(width, height, 1);
			}
		}
	}

	/// <summary>
	/// 设置Widget不被点击，Slider类型可采用此方法 
	/// </summary>
	/// <param name="go"></param>
	public static void setWidgetUnClickable(GameObject go) {
		if (null != go) {
			// unableBtn looks only for a BoxCollider, but this takes whatever Collider
			// GetComponent finds, of any type.
			Collider collider = go.GetComponent<Collider>();
			if (null != collider) {
				Object.Destroy(collider);
			}
		}
	}

	public static void setWidgetLocalPosition(GameObject go, Vector3 v3) {
		if (null != go) {
			Transform t = go.transform;
			if (null != t) {
				t.localPosition = v3;
			}
		}
	}

	public static string getSprtName(GameObject go) {
		if (null != go) {
			UISprite sprite = go.GetComponent<UISprite>();
			if (null != sprite) {
				return sprite.spriteName;			
			}
		}
		return null;
	}

	public static void setRigidbodyMass(GameObject go, float mass) {
		if (null != go) {
			Rigidbody rigidbody = go.GetComponent<Rigidbody>();
			if (null != rigidbody) {
				// The mass is assigned only when it differs, so an equal value leaves the
				// Rigidbody untouched.
				if (rigidbody.mass != mass) {
					rigidbody.mass = mass;
				}
			}
		}
	}

	public static float getRigidbodyMass(GameObject go) {
		if (null != go) {
			Rigidbody rigidbody = go.GetComponent<Rigidbody>();
			if (null != rigidbody) {
				return rigidbody.mass;			
			}
		}
		// 0f stands for a missing go or Rigidbody, so a result of 0 does not tell which case
		// happened.
		return 0f;
	}
}
