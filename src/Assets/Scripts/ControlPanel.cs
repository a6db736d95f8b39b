/*
 * Lays out the catcher's on-screen controls in screen pixels, scaling each texture size by the
 * screen's ratio to a 640x960 base on HD devices or 320x480 otherwise. Start first runs InitUI,
 * which places the bottom panel, the start, refresh and catch buttons and their hints. It then
 * sizes the four arrows and five controller images and centres them on the motion panel. Start
 * also hands gesture areas to the scene's CameraControl and MotionControl, so both must exist.
 * Other code reads the exposed styles and rects and toggles arrows through EnableDirection.
 */
using UnityEngine;

public class ControlPanel : MonoBehaviour {
	
	/// <summary>
	/// Rows are indexed by the MotionControl.Direction values (0 forward, 1 back, 2 left, 3 right);
	/// column 0 names the normal texture and column 1 the pressed one.
	/// </summary>
	private static string[,] ARROW_RESOURCES = new string[,]{
		{"c_up","c_up_down"},
		{"c_down","c_down_down"},
		{"c_left", "c_left_down"},
		{"c_right", "c_right_down"}
	};
	
	private static string[,] CONTROL_RESOURCES = new string[,]{
		{"controller"},
		{"controller_forward"},
		{"controller_back"},
		{"controller_left"},
		{"controller_right"}
	};
	
	/// <summary>
	/// Arrow styles, rects and visibility flags are parallel arrays of four, filled in Start and
	/// indexed by Direction; they stay null until Start runs.
	/// </summary>
	private GUIStyle[] mArrowStyles;
	
	private Rect[] mArrowRects;
	
	private bool[] mArrowVisibilities;
	
	private GUIStyle[] mControlStyles;
	
	private Rect[] mControlRects;
	
	public GUIStyle btnStartStyle = new GUIStyle();
	
	public GUIStyle btnRefreshStyle = new GUIStyle();

	public GUIStyle btnCatchStyle = new GUIStyle();
	
	public GUIStyle refreshHintStyle = new GUIStyle ();
	
	public GUIStyle startHintStyle = new GUIStyle ();
	
	public GUIStyle motionPanelStyle = new GUIStyle();
	
	public Rect btnStartRect;
	
	public Rect btnRefreshRect;
	
	public Rect btnCatchRect;

	public Rect refreshHintRect;
	
	public Rect startHintRect;
	
	public Rect motionPanelRect;	
    #region Key texture estate of control panel

    public Texture2D panelTop;

    public Texture2D panelBottom;

    public Texture2D panelMerge;

    public Rect panelRect;
    #endregion
    #region define moveable distance;
    public float coinX;
    #endregion

    /// <summary>
    /// These getters hand out the arrays themselves, so a caller writing an element changes the
    /// panel's layout.
    /// </summary>
    public GUIStyle[] arrowStyles {
		get {
			return mArrowStyles;
		}
	}
	
	public Rect[] arrowRects {
		get {
			return mArrowRects;
		}
	}
	
	public bool[] arrowVisibilities {
		get {
			return mArrowVisibilities;
		}
	}
	
	public GUIStyle[] controlStyles {
		get {
			return mControlStyles;
		}
	}
	
	public Rect[] controlRects {
		get {
			return mControlRects;
		}
	}
	
	/// <summary>
	/// When true before InitUI runs, the start and refresh buttons and hints get no textures or
	/// positions, and UpdateStartButton does nothing.
	/// </summary>
	private bool mIsFight = false;
	
	public bool isFight {
		get {
			return mIsFight;
		}
		set {
			this.mIsFight = value;
		}
	}

	void Start () {

		// InitUI runs first and computes its own scale factors; the ones below repeat the same
		// rule.
		InitUI();


		
		float wScale = 0;
		float hScale = 0;
		// Example: a 1280x1920 HD screen gives wScale = hScale = 2, so a 64-pixel texture becomes
		// a 128-pixel rect.
		if (Util.IsHd ()) {
			wScale = Screen.width / 640.0f;
			hScale = Screen.height / 960.0f;
		} else {
			wScale = Screen.width / 320.0f;
			hScale = Screen.height / 480.0f;
		}

		mArrowStyles = new GUIStyle[4];
		mArrowRects = new Rect[4];
		mArrowVisibilities = new bool[4];

		float emptyHeight = 0.0f;
		// Each arrow rect takes its scaled texture size at the origin; positions are set after the
		// loop, and emptyHeight ends as the tallest scaled arrow.
		for (int i = 0; i < 4; i ++) {
			GUIStyle style = new GUIStyle();
			
			style.normal.background = TextureManager.LoadTexture(Util.GetTextureName(ARROW_RESOURCES[i, 0]), "Catcher/");
			style.active.background = TextureManager.LoadTexture(Util.GetTextureName(ARROW_RESOURCES[i, 1]), "Catcher/");
			
			mArrowStyles[i] = style;
			mArrowRects[i] = new Rect(0, 0, style.normal.background.width * wScale, style.normal.background.height * hScale);
			mArrowVisibilities[i] = true;	
			
			if (mArrowRects[i].height > emptyHeight) {
				emptyHeight = mArrowRects[i].height;
			}
		}
		
		// The textures are only used above for sizing; clearing both backgrounds leaves the arrow
		// styles with no image of their own.
		for (int i = 0; i < 4; i ++) {
			mArrowStyles[i].normal.background = null;
			mArrowStyles[i].active.background = null;
		}
		
		// Camera gestures are accepted from 2*emptyHeight down to the screen height over an
		// effectively unbounded width; FindObjectOfType returns null when no CameraControl exists,
		// which would throw here.
		CameraControl camControl = FindObjectOfType(typeof(CameraControl)) as CameraControl;
		camControl.gestureDetectRect = new Rect(-float.MaxValue / 2, 2*emptyHeight, float.MaxValue, Screen.height);
				
		// Arrows form a cross near the bottom-left in GUI coordinates, where y grows downward.
		// With every arrow 60x60 on a 960-high screen: left (2) at (0,870), right (3) at
		// (108,870), up (0) at (60,840), down (1) at (60,900), its x centring it under the up
		// arrow.
		int n = 2;
		mArrowRects[n] = new Rect( 0, Screen.height - mArrowRects[n].height * 1.5f, mArrowRects[n].width, mArrowRects[n].height);
		n = 3;
		mArrowRects[n] = new Rect(mArrowRects[n].width * 1.8f, Screen.height - mArrowRects[n].height * 1.5f, mArrowRects[n].width, mArrowRects[n].height);
		n = 0;
		mArrowRects[n] = new Rect(mArrowRects[n].width, Screen.height - mArrowRects[n].height * 2.0f, mArrowRects[n].width, mArrowRects[n].height);
		n = 1;
		mArrowRects[n] = new Rect(mArrowRects[0].width * 1.5f - mArrowRects[n].width * 0.5f, Screen.height - mArrowRects[n].height, mArrowRects[n].width, mArrowRects[n].height);
	
		// Bounding box of the cross: x from the up arrow's left edge to the down arrow's right
		// edge, y from the left arrow's top to the right arrow's bottom; in the example above it
		// is (60,870,60,60) with centre (90,900).
		Rect motionPanelInitRect = new Rect(mArrowRects[0].xMin, mArrowRects[2].yMin, mArrowRects[1].xMax - mArrowRects[0].xMin, mArrowRects[3].yMax - mArrowRects[2].yMin);

		motionPanelStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName("controller_panel"), "Catcher/");
		motionPanelRect = new Rect(0, 0, motionPanelStyle.normal.background.width*wScale, motionPanelStyle.normal.background.height*hScale);
		motionPanelRect.center = motionPanelInitRect.center;
						
		mControlStyles = new GUIStyle[5];
		mControlRects = new Rect[5];
		for (int i = 0; i < 5; i ++) {
			GUIStyle style = new GUIStyle();
			style.normal.background = TextureManager.LoadTexture(Util.GetTextureName(CONTROL_RESOURCES[i, 0]), "Catcher/");
			mControlStyles[i] = style;
			// All five controller images share the panel's centre taken before the nudge below, so
			// they do not move with it.
			mControlRects[i] = new Rect(0, 0, style.normal.background.width*wScale, style.normal.background.height*hScale);
			mControlRects[i].center = motionPanelRect.center;
		}
		
		//NOTE 处理微调
		if (Util.IsHd())
		{
			// 34 base pixels at HD scale and half that otherwise; since the non-HD base is half as
			// tall, both move the panel by 34/960 of the screen height.
			motionPanelRect.y -= 34.0f * hScale;
		}
		else{
			motionPanelRect.y -= 34.0f * hScale/2.0f;
		}
		Rect gestureDetectRect = motionPanelRect;
        gestureDetectRect.yMin = Screen.height - gestureDetectRect.yMin - gestureDetectRect.height; //Y坐标从下向上转为从上向下
        // Assigning yMin keeps yMax and changes the height, so the height is restored to the
        // panel's.
        gestureDetectRect.height = motionPanelRect.height * 1;
		MotionControl motionControl = FindObjectOfType(typeof(MotionControl)) as MotionControl;
		UnityUtil.InflateRect(ref gestureDetectRect, 30.0f, 30.0f);
		// The setter writes into MotionControl's GestureDetector, which is created in
		// MotionControl.Start, so that Start must have run before this line.
		motionControl.gestureDetectRect = gestureDetectRect;
	}
	
	/// <summary>
	/// Swaps the start button's textures for the given cost, e.g. cost 5 asks Util.GetTextureName
	/// for yellow_btn_5g; nothing changes while isFight is true.
	/// </summary>
	public void UpdateStartButton(int cost)
	{	    
	    if (!isFight)
	    {
            string normalUrl = "yellow_btn";
            string activeUrl = "yellow_btn_down";
            try
            {
                string mark = string.Empty;
                mark = "g";
                normalUrl = "yellow_btn_" + cost + mark;
                activeUrl = "yellow_btn_down";

            }
            catch (System.Exception)
            {

                normalUrl = "yellow_btn";
                activeUrl = "yellow_btn_down";
            }


            btnStartStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName(normalUrl), "Catcher/");
            btnStartStyle.active.background = TextureManager.LoadTexture(Util.GetTextureName(activeUrl), "Catcher/");
        }
	}
	
    /// <summary>
    /// Computes positions from the current screen size and reloads every texture it uses each time
    /// it runs.
    /// </summary>
    public void InitUI() //IntHirtory the UI elements of the control panel
    {
    	float screenW;
    	float screenH;
    	float wScale;
    	float hScale;
    	
		if (Util.IsHd ()) {
			wScale = Screen.width / 640.0f;
			hScale = Screen.height / 960.0f;
            coinX  = 121f * wScale;
        }
        else 
        {
            wScale = Screen.width / 320.0f;
			hScale = Screen.height / 480.0f;
			coinX = 60.5f * wScale;
		}
		
        // coinX becomes a distance from the right edge: a 640-wide screen gives 640 - 121 = 519 in
        // HD, and non-HD on the same width gives 640 - 60.5*2 = 519 too.
        coinX = Screen.width - coinX;
    	
    	
    	panelTop = TextureManager.LoadTexture(Util.GetTextureName("panel_top"), "Catcher/");
    	panelBottom = TextureManager.LoadTexture(Util.GetTextureName("panel_bottom"), "Catcher/");
    	panelMerge = TextureManager.LoadTexture(Util.GetTextureName("panel_merge"), "Catcher/");
    	screenW = panelTop.width * wScale;
        screenH = panelTop.height * hScale;
        Debug.Log("screenwidth: " + Screen.width + " , screenheight: " + Screen.height + " , Hscale: " + hScale + " , wscale: " + wScale + " ,panelTop.height: " + panelTop.height + " , panelTop.width: " + panelTop.width);
        // The panel is centred horizontally and sits flush with the bottom edge, sized from the
        // top texture.
        panelRect = new Rect(Screen.width / 2 - screenW / 2.0f , Screen.height - screenH, screenW, screenH);
        

        float btnStartW = 0;
        float btnStartH = 0;
        if (!isFight)
        {
            string normalUrl = "yellow_btn";
            string activeUrl = "yellow_btn_down";
            string startUrl = "start_hint";
            string refreshNormalUrl = "shua0_1";
            string refreshActiveUrl = "shua0_2";
            string refreshHintUrl = "refresh_hint";

            // Any exception while reading level 0,0, parsing its config or reading the costs drops
            // to the plain yellow and green textures; the hint names sit outside the try and keep
            // their defaults.
            try
            {
                string mark = string.Empty;
                mark = "g";

                Level level = LevelManager.GetLevel(0, 0);
                LevelConfig levelconfig = JsonUtil.DeserializeObject<LevelConfig>(level.config);
                int cost = levelconfig.catchCost.Value;

                int refreshcost = LevelCatcher.mRefreshCost;
                // Example: catch cost 3 and refresh cost 2 give yellow_btn_3g, shua2_1 and
                // shua2_2.
                normalUrl = "yellow_btn_" + cost + mark;
                activeUrl = "yellow_btn_down";
                refreshNormalUrl = "shua" + refreshcost + "_1";
                refreshActiveUrl = "shua" + refreshcost + "_2";

                Debug.Log("+++++++++++++++++++++ " + refreshNormalUrl + " ++++ " + refreshActiveUrl);
            }
            catch (System.Exception)
            {
                

                normalUrl = "yellow_btn";
                activeUrl = "yellow_btn_down";
                refreshNormalUrl = "green_btn";
                refreshActiveUrl = "green_btn_down";
            }

            btnStartStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName(normalUrl), "Catcher/");
            btnStartStyle.active.background = TextureManager.LoadTexture(Util.GetTextureName(activeUrl), "Catcher/");

            btnRefreshStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName(refreshNormalUrl), "Catcher/");
            btnRefreshStyle.active.background = TextureManager.LoadTexture(Util.GetTextureName(refreshActiveUrl), "Catcher/");

            
            refreshHintStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName(refreshHintUrl), "Catcher/");
            startHintStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName(startUrl), "Catcher/");

            // Both buttons take the start texture's scaled size, so the refresh texture does not
            // affect its own rect.
            btnStartW = btnStartStyle.normal.background.width * wScale;
            btnStartH = btnStartStyle.normal.background.height * hScale;


            // x centres a button on the panel's scaled width measured from x = 0; y centres it
            // vertically within the panel.
            Vector2 centerPos =
			new Vector2 ((this.panelTop.width * wScale) / 2.0f - btnStartW / 2.0f,
           panelRect.y + this.panelTop.height * hScale / 2.0f - btnStartH / 2);
            btnRefreshRect = new Rect(centerPos.x, centerPos.y, btnStartW, btnStartH);

            UnityUtil.OffsetRect(ref btnRefreshRect, 0.0f * wScale, 0);
            btnStartRect = btnRefreshRect;
            // The start button sits left of refresh, separated by a gap of 40 base pixels.
            btnStartRect.x -= btnRefreshRect.width + 40.0f * wScale;

            // Hint rects use unscaled texture sizes. Moving the centre up by half of both heights
            // puts the hint's bottom on the button's top: an 80-high button and 20-high hint shift
            // it 50, so the hint spans centre-60 to centre-40.
            if (refreshHintStyle.normal.background != null)
            {
                refreshHintRect = new Rect(0, 0, refreshHintStyle.normal.background.width, refreshHintStyle.normal.background.height);
                refreshHintRect.center = btnRefreshRect.center;
                UnityUtil.OffsetRect(ref refreshHintRect, 0, -(btnRefreshRect.height + refreshHintRect.height) / 2.0f);
            }

            if (startHintStyle.normal.background != null)
            {
                startHintRect = new Rect(0, 0, startHintStyle.normal.background.width, startHintStyle.normal.background.height);
                startHintRect.center = btnStartRect.center;
                UnityUtil.OffsetRect(ref startHintRect, 0, -(btnStartRect.height + startHintRect.height) / 2.0f);
            }
        }

        btnCatchStyle.normal.background = TextureManager.LoadTexture(Util.GetTextureName("drop"), "Catcher/");
        btnCatchStyle.active.background = TextureManager.LoadTexture(Util.GetTextureName("drop_down"), "Catcher/");

        screenW = btnCatchStyle.normal.background.width * wScale;
        screenH = btnCatchStyle.normal.background.height * hScale;

        // The catch button sits 2.5 widths from the left with its bottom edge 0.3 heights above
        // the screen bottom.
        btnCatchRect = new Rect(screenW * 2.50f, Screen.height - screenH * 1.3f, screenW, screenH);
    }

	
	
	/// <summary>
	/// Casts the Direction to index the visibility array, so it relies on Start having allocated
	/// it.
	/// </summary>
	public void EnableDirection(MotionControl.Direction direction, bool enable) {
		mArrowVisibilities[(int)direction] = enable;
	}
}
