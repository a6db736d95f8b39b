/*
 * Runs the new-player tutorial as a chain of Step objects, with this component holding the current
 * one. Start registers the static instance and begins at StartGame. showGuide only sets a flag,
 * and the next Update then calls the step's setupGuideView on the guide panel. nextStep passes an
 * argument to the current step's checkStatus, which builds and installs the following step. The
 * chain runs swap, move and catch screens, then a next-target screen, a refresh screen, a second
 * start screen and a too-heavy screen, then a final catch that ends at FinishGuide. doFinish
 * reports the result to the server.
 */
using UnityEngine;

public class GuideSteps : MonoBehaviour
{
    public abstract class Step
    {
        protected GuideSteps mGuide;
        protected int mIndex;
        public Step(GuideSteps guide)
        {
            mGuide = guide;
        }

        public int getIndex()
        {
            return mIndex;
        }

        public virtual bool canStart()
        {
            return true;
        }

        /// <summary>
        /// Deactivates the whole panel first. Each override calls this and then activates only its
        /// own child section.
        /// </summary>
        public virtual void setupGuideView(GameObject go)
        {
            go.SetActiveRecursively(false);
        }

        public void hideGuide()
        {
            mGuide.mGuideUIPanel.SetActiveRecursively(false);
        }

        /// <summary>
        /// The base returns false and leaves the current step unchanged. Overrides replace mGuide's
        /// current step and return true.
        /// </summary>
        public virtual bool checkStatus(System.Object obj)
        {
            return false;
        }
    }

    public class StartGame : Step
    {
        private Step mNextStep;
        public StartGame(GuideSteps guide) : base(guide)
        {
            mIndex = START_GAME;
        }

        /// <summary>
        /// Takes the follow-up step's index. With a TooHeavy follow-up, getCurrentStepIndex reports
        /// TOO_HEAVY (7) while the start screen is still showing, not START_GAME (0).
        /// </summary>
        public StartGame(GuideSteps guide, Step nextStep) : base(guide)
        {
            mNextStep = nextStep;
            mIndex = nextStep.getIndex();
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);

            // The same child serves TryAgain, which differs only by the sprite name "try_again".
            GameObject parentgo = go.transform.FindChild("start_game_try_again").gameObject;
            NGUIUtil.setSpriteContent(parentgo.transform.FindChild("content").gameObject, "start_game");
            parentgo.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
            // With no follow-up, as on the very first start screen, the chain continues into the
            // swap tutorial.
            mGuide.setCurrentStep((mNextStep == null) ? (Step)(new SwapLeftOrRight(mGuide)) : mNextStep);
            return true;
        }
    }

    public class SwapLeftOrRight : Step
    {
        public SwapLeftOrRight(GuideSteps guide) : base(guide)
        {
            mIndex = SWAP_LEFT_RIGHR;
        }

        public override void setupGuideView(GameObject go)
        {

            base.setupGuideView(go);
            go.transform.FindChild("swap_screen").gameObject.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
			mGuide.setCurrentStep(new ControlMove(mGuide));
            return true;
        }
    }

    public class ControlMove : Step
    {
        public ControlMove(GuideSteps guide) : base(guide)
        {
            mIndex = CONTROL_MOVE;
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);
            go.transform.FindChild("control_").gameObject.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
            // The catch step branches: success leads to NextTarget and failure to TryAgain.
            mGuide.setCurrentStep(new DoCatch(mGuide, new NextTarget(mGuide), new TryAgain(mGuide)));
            return true;
        }
    }

    public class DoCatch : Step
    {
        private Step successNext;
        private Step failureNext;
        public DoCatch(GuideSteps guide, Step success, Step failure) : base(guide)
        {
            successNext = success;
            failureNext = failure;
            mIndex = DO_CATCH;
        }
        public override void setupGuideView(GameObject go)
        {

            base.setupGuideView(go);
            // The panel stays fully hidden for 0.5 s before the do_catch section appears, and
            // showDoCatchView hides it again 1.2 s later.
            UnityUtil.DelayedCall<GameObject>(mGuide, 0.5f, showDoCatchView, go);

        }

        public void showDoCatchView(GameObject go)
        {
            GameObject parentgo = go.transform.FindChild("do_catch").gameObject;
            parentgo.SetActiveRecursively(true);
            UnityUtil.DelayedCall(mGuide, 1.2f, hideGuide);
        }

        public override bool checkStatus(System.Object obj)
        {
            // obj must be a boxed bool that is true for a successful catch. null or any other type
            // makes the nullable cast throw.
            bool result = (bool)(obj as bool?);
            mGuide.setCurrentStep((result == true) ? successNext : failureNext);
            return true;
        }
    }

    public class TryAgain : Step
    {
        private Step mNextStep;

        public TryAgain(GuideSteps guide, Step next = null) : base(guide)
        {
            mNextStep = next;
            mIndex = TRY_AGAIN;
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);

            GameObject parentgo = go.transform.FindChild("start_game_try_again").gameObject;
            NGUIUtil.setSpriteContent(parentgo.transform.FindChild("content").gameObject, "try_again");
            parentgo.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
            // Each retry builds a fresh DoCatch whose failure path is another TryAgain with the
            // same follow-up, so failures repeat the loop until a success. Success goes to
            // mNextStep, or to NextTarget when none was given.
            mGuide.setCurrentStep(new DoCatch(mGuide, (mNextStep == null) ? (Step)new NextTarget(mGuide) : mNextStep, new TryAgain(mGuide, mNextStep)));
            return true;
        }
    }

    public class NextTarget : Step
    {
        public NextTarget(GuideSteps guide) : base(guide)
        {
            mIndex = NEXT_TARGET;
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);
            GameObject parentGO = go.transform.FindChild("next_target").gameObject;
            parentGO.SetActiveRecursively(true);
            // Reads the current guide's level and toy to find the target icon URL. Only a
            // non-empty URL starts the image load, and its callback fills target_icon only when a
            // texture arrives.
            GuideResult.Guide currentGuide = GuideManager.getGuide(false);
            Level level1 = LevelManager.GetLevel(currentGuide.levelType, currentGuide.levelNum);
            string icButlUrl = level1.getToyIconById(currentGuide.toyId);
            Debug.Log("IconUrl: " + icButlUrl);
            if (icButlUrl != null && icButlUrl.Length > 0)
            {
                ImageCache.get(parentGO, icButlUrl, (Texture2D tt, System.Object tag)=>{
                    Debug.Log("IconUrlGO: "+parentGO.transform.FindChild("target_icon").gameObject );
                    if(tt != null)
                    {
                        Debug.Log("IconUrlGO: "+parentGO.transform.FindChild("target_icon").gameObject );
                        NGUIUtil.setTextureContent(parentGO.transform.FindChild("target_icon").gameObject, tt);
                    }
                });
            }
        }
        /// <summary>
        /// Parameterless overload that forwards null, which this step ignores.
        /// </summary>
        public void checkStatus()
        {
            checkStatus(null);
        }
        public override bool checkStatus(System.Object obj)
        {
            // Unlike the other steps, this one calls showGuide itself, so the refresh view is
            // drawn without the caller asking.
            mGuide.setCurrentStep(new Refresh(mGuide));
            mGuide.showGuide();
            return true;
        }
    }

    public class Refresh : Step
    {
        
        public Refresh(GuideSteps guide) : base(guide)
        {
            mIndex = REFRESH;
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);
            go.transform.FindChild("refresh").gameObject.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
            // Refresh leads to a second start screen whose follow-up is TooHeavy.
            mGuide.setCurrentStep(new StartGame(mGuide, new TooHeavy(mGuide)));
            return true;
        }
    }

    public class TooHeavy : Step
    {
        public TooHeavy(GuideSteps guide) : base(guide)
        {
            mIndex = TOO_HEAVY;
        }

        /// <summary>
        /// GuideSteps.canStart returns this value only while TooHeavy is the current step. The
        /// StartGame that wraps it still returns true.
        /// </summary>
        public override bool canStart()
        {
            return false;
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);
            go.transform.FindChild("change_catcher").gameObject.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
            Step finishGuide = new FinishGuide(mGuide);
            // One FinishGuide instance is shared by the success path and the retry path, so both
            // end at the same step.
            mGuide.setCurrentStep(new StartGame(mGuide, new DoCatch(mGuide, finishGuide, new TryAgain(mGuide, finishGuide))));
            return true;
        }
    }

    public class FinishGuide : Step
    {
        public FinishGuide(GuideSteps guide) : base(guide)
        {
            mIndex = FINISH;
        }

        public override void setupGuideView(GameObject go)
        {
            base.setupGuideView(go);
            go.transform.FindChild("finish_panel").gameObject.SetActiveRecursively(true);
        }

        public override bool checkStatus(System.Object obj)
        {
            // Returns false and installs nothing, so the chain stops at this step.
            return base.checkStatus(obj);
        }
    }

    /// <summary>
    /// Set in Start and cleared after a successful doFinish, so getGuide returns null before Start
    /// and after finishing.
    /// </summary>
    private static GuideSteps Guide;
    public static int START_GAME = 0;
    public static int SWAP_LEFT_RIGHR = 1;
    public static int CONTROL_MOVE = 2;
    public static int DO_CATCH = 3;
    public static int TRY_AGAIN = 4;
    public static int NEXT_TARGET = 5;
    public static int REFRESH = 6;
    public static int TOO_HEAVY = 7;
    public static int FINISH = 8;

    private Step mCurrentStep;
    public GameObject mGuideUIPanel;
    /// <summary>
    /// Redraw flag, set by showGuide and invalidate and consumed by Update.
    /// </summary>
    private bool mUpdate;
    public static GuideSteps getGuide()
    {
        return Guide;
    }

    public int getCurrentStepIndex()
    {
        // Needs mCurrentStep, which Start sets, so this is valid only after Start has run.
        return mCurrentStep.getIndex();
    }

    public bool isShow()
    {
        return mGuideUIPanel.active;
    }

    public void setCurrentStep(Step step)
    {
        mCurrentStep = step;
    }

    public void invalidate()
    {
        mUpdate = true;
    }

    public bool canStart()
    {
        return mCurrentStep.canStart();
    }

    // Use this for initialization
    void Start()
    {
        Guide = this;
        mCurrentStep = new StartGame(this);
        if (UserManager.isNewGuide()) showGuide();   // the first step's view, as tempNext sets up the next ones
    }
    // Update is called once per frame
    void Update()
    {
        // Drawing is deferred to Update, so several showGuide calls in one frame cause a single
        // setupGuideView.
        if (mUpdate && mCurrentStep != null)
        {

            mCurrentStep.setupGuideView(mGuideUIPanel);
            mUpdate = false;
        }
    }

    public void showGuide()
    {
        mUpdate = true;
    }

    public void hideGuide()
    {
        mCurrentStep.hideGuide();
    }

    /// <summary>
    /// Only advances the step and does not redraw; tempNext pairs it with showGuide.
    /// </summary>
    public bool nextStep(System.Object obj)
    {
        return mCurrentStep.checkStatus(obj);
    }

    public void tempNext()
    {
        nextStep(null);
        showGuide();
    }

    public void doFinish()
    {
        // Expects GuideManager.guides to hold at least two entries. The first supplies the level
        // type, level number and a toy number, and the second supplies another toy number.
        GuideResult.Guide level = GuideManager.guides[0];
        GuideResult.Guide toy = GuideManager.guides[1];
        WeltelixAPI.User.commitNewerGuide(level.levelType,
            level.levelNum,level.toyNum, toy.toyNum, new RPC.Callback((string res,System.Net.WebHeaderCollection headers)=>{
                // The account is refreshed, the panel hidden, the static instance cleared and
                // FinishGuide sent to the object named Manager only for a non-empty reply whose
                // code is 0. Any other reply leaves the guide as it is.
                if (res != null && res.Length > 0)
                {
                    Result result = JsonUtil.DeserializeObject<Result>(res);
                    if (result != null &&result.code != null && (int)result.code == 0)
                    {
                        UserManager.updateAccount(null);
                        hideGuide();
                    Guide = null;
                        //跳转到首页
                        GameObject.Find("Manager").gameObject.SendMessage("FinishGuide");
                    }
                }
            }));
    }

    public void hideNextTarget()
    {
        // Works through the static instance rather than this, and has the same effect as
        // NextTarget.checkStatus.
        Guide.setCurrentStep(new Refresh(Guide));
        Guide.showGuide();
    }
}
