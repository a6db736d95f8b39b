/*
 * Keeps the signed-in player's data in static fields that the whole game shares: the profile, the
 * currency account, PK info, Weibo and QQ bindings, box keys, the VIP count, login awards and the
 * level-growth config string. The set* methods replace cached objects, and some of them raise the
 * account, user or binding events so registered listeners can refresh. The update* methods send
 * asynchronous WeltelixAPI requests, deserialise the JSON replies, and on a response code of 0
 * pass the result back through the same setters. Most methods rely on mUser being set first
 * through setUser or updateUserInfo: the account and PK refreshes need mUser.id, and the VIP,
 * experience and level helpers read mUser fields.
 */
using UnityEngine;

using System.Collections.Generic;

using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Every member is static, so the state is shared by all instances of this MonoBehaviour. Callers
/// reach it through the class rather than through a scene object.
/// </summary>
public class UserManager : MonoBehaviour
{
    /// <summary>
    /// Replaced by setAccount, which first hands the previous value to the new account's
    /// setConstantValue. The balances can also change locally through addGoldBalance and
    /// addSilverBalance.
    /// </summary>
    static Account mAccount = null;
    /// <summary>
    /// Fetched lazily by getUserPKInfo. The fetch is asynchronous, so the call that starts it still
    /// returns null.
    /// </summary>
    static UserPKInfo mUserPKInfo = null;
    static Unlocked mUnlocked = null;
    static UserDetail mUserDetail = null;
    /// <summary>
    /// Set through setSinaBinding or setBinding; only setBinding raises the binding event on its
    /// own.
    /// </summary>
    static Binding mSinaBinding = null;
    static Binding mQQBinding = null;
    static PlayInfo mPlayInfo = null;

	static List<LoginAward> loginAwards = null;

	static UserLoginStatistics userLoginStatistics = null;

    /// <summary>
    /// Last box key value reported by the server; openPropBox does nothing while it is zero or
    /// below.
    /// </summary>
    static int mBoxKey = 0;

    static long mVipCount = 0;
    
    /// <summary>
    /// Raw string value of the "user_level" config, stored without parsing.
    /// </summary>
    static string levelGrow = null;

    /// <summary>
    /// The central profile object; most getters below return 0 or false while it is null.
    /// </summary>
    static User mUser = null;

    /// <summary>
    /// 更新账户信息的事件列表
    /// </summary>
    static event UpdateListener<Account> mUpdateAccountEvent;
    /// <summary>
    /// 更新用户信息的监听器
    /// </summary>
    static event UpdateListener<User> mUpdateUserEvent;
    /// <summary>
    /// 更新绑定账户信息的监听器
    /// </summary>
    static event UpdateDoubleListener<Binding, Binding> mUpdateBindingEvent;


    /// <summary>
    /// 注册更新账户信息的监听器
    /// </summary>
    /// <param name="listener"></param>
    public static void registUpdateAccountListener(UpdateListener<Account> listener)
    {
        // Adding to a static event keeps the listener referenced until it is unregistered.
        // Registering the same listener twice makes it run twice per notification.
        mUpdateAccountEvent += listener;
    }

    /// <summary>
    /// 注销更新账户信息的监听器
    /// </summary>
    /// <param name="listener"></param>
    public static void unregistUpdateAccountListener(UpdateListener<Account> listener)
    {
        mUpdateAccountEvent -= listener;
    }


    /// <summary>
    /// 注册更新绑定账户信息的监听器
    /// </summary>
    /// <param name="listener"></param>
    public static void registUpdateBindingListener(UpdateDoubleListener<Binding, Binding> listener)
    {
        mUpdateBindingEvent += listener;
    }

    /// <summary>
    /// 注销更新绑定账户信息的监听器
    /// </summary>
    /// <param name="listener"></param>
    public static void unregistUpdateBindingListener(UpdateDoubleListener<Binding, Binding> listener)
    {
        mUpdateBindingEvent -= listener;
    }

    /// <summary>
    /// 注册更新用户信息的监听器
    /// </summary>
    /// <param name="listener"></param>
    public static void registUpdateUserListener(UpdateListener<User> listener)
    {
        mUpdateUserEvent += listener;
    }

    public static void setVipCount(long p)
    {
        mVipCount = p;
    }

    public static long getVipCount()
    {
        return mVipCount;
    }

    public static void setBoxKey(int p)
    {
        mBoxKey = p;
    }

    public static int getBoxKey()
    {
        return mBoxKey;
    }

	public static User getUser()
	{
        return mUser;
	}

    /// <summary>
    /// Runs the callback synchronously, and only when a user is cached; otherwise nothing happens
    /// and no fetch is started.
    /// </summary>
    public static void getUser(setValue<User> set)
    {
        if (mUser != null)
        {
            set(mUser);
            return;
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Experience is kept in reserve2 (and the level in reserve1). A missing user or a null field
    /// reads as 0.
    /// </summary>
    public static long getUserExp()
    {
        if (mUser != null)
        {
            if (mUser.reserve2 != null)
            {
                return (long)mUser.reserve2;
            }
        }
        return 0;
    }

    public static long getUserLevel()
    {
        if (mUser != null)
        {
            if (mUser.reserve1 != null)
            {
                return (long)mUser.reserve1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Precondition: mUser must be set, because unlike the getters this writes without a null
    /// check.
    /// </summary>
    public static void setUserExp( long exp)
    {
        mUser.reserve2 = exp;
    }

    public static void setUserLevel(long level)
    {
        mUser.reserve1 = level;
    }

    /// <summary>
    /// True only when a user exists and extraStatus is null or 0; with no user cached this returns
    /// false.
    /// </summary>
    public static bool isNewGuide()
    {
        if (mUser != null)
        {
            if (mUser.extraStatus == null || (long)mUser.extraStatus == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses reserve3 as the first-reward flag: null or 0 means the reward is still pending.
    /// </summary>
    public static bool isFirstReward()
    {
        if (mUser != null)
        {
            if (mUser.reserve3 == null || (long)mUser.reserve3 == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks the flag as 1 locally only; no server request is made here.
    /// </summary>
    public static void setFirstReward()
    {
        if (mUser != null)
        {
            if (mUser.reserve3 == null || (long)mUser.reserve3 == 0)
            {
                mUser.reserve3 = (long)1;
            }
        }
    }

    /// <summary>
    /// Returns the VIP level only while all three hold: vip &gt; 0, vipExpire &gt; 0 and the expiry
    /// is still in the future. For example, vip 2 expiring 5,000 ms from now returns 2, and the
    /// same user one second after expiry returns 0.
    /// </summary>
    public static int getUserVip()
    {
        if (mUser != null)
        {
            if (mUser.vip != null && (int)mUser.vip > 0)
            {
                if (mUser.vipExpire != null && (long)mUser.vipExpire > 0)
                {
                    long vipExpire = (long)mUser.vipExpire - Util.getCurrentTimeInMilliseconds();
                    if (vipExpire > 0)
                    {
                        return (int)mUser.vip;
                    }
                }
            }
        }

        return 0;
    }

    public static void setUserVip(int vip)
    {
        if(mUser != null)
        {
            mUser.vip = vip;
            //一周的VIP体验
            mUser.vipExpire = Util.getCurrentTimeInMilliseconds() + (long)7 * 24 * 60 * 60 * 1000;
        }
    }


    /// <summary>
    /// The long cast comes before the multiplication so that large day counts don't overflow int.
    /// For example, day = 30 gives 2,592,000,000 ms, which is above int.MaxValue; day = 3 gives
    /// 259,200,000 ms.
    /// </summary>
    public static void setUserVip(int vip, int day)
    {
        if (mUser != null)
        {
            mUser.vip = vip;
            mUser.vipExpire = Util.getCurrentTimeInMilliseconds() + (long)day * 24 * 60 * 60 * 1000;
        }
    }

    /// <summary>
    /// Grants VIP level 3 for 24 hours counted from now.
    /// </summary>
    public static void setUserNewGuideVip()
    {
        if (mUser != null)
        {
            mUser.vip = 3;
            mUser.vipExpire = Util.getCurrentTimeInMilliseconds() + (long)24 * 60 * 60 * 1000;
        }
    }

    /// <summary>
    /// Remaining VIP time in milliseconds. Because it goes through getUserVip, an absent user or an
    /// expired VIP yields 0 instead of a negative number.
    /// </summary>
    public static long getUserVipExpire()
    {
        if (getUserVip() > 0)
        {
            return (long)mUser.vipExpire - Util.getCurrentTimeInMilliseconds();
        }
        else
        {
            return 0;
        }
    }

	/// <summary>
	/// When clearing with null, the old object's nickname and figureUrl are blanked first, so any
	/// other holder of that reference sees them gone. A login result also has its playInfo.level
	/// copied into level.
	/// </summary>
	public static User setUser(User user)
	{
        if (user == null && mUser != null)
        {
            mUser.nickname = null;
            mUser.figureUrl = null;
        }

        mUser = user;       

        if (user is LoginResult.DataType && ((LoginResult.DataType)user).playInfo.level != null)
        {
            user.level = (int)((LoginResult.DataType)user).playInfo.level;
        }
		
		return mUser;
	}

    public static Account getAccount()
    {
		return mAccount;
    }

    /// <summary>
    /// Returns the cached account at once and then does not invoke the callback. Otherwise it
    /// starts updateAccount with the callback and returns null; the callback runs later, and only
    /// if the request succeeds.
    /// </summary>
    public static Account getAccount(setValue<Account> set)
    {
        if (mAccount != null)
        {
            return mAccount;
        }
        else
        {
            updateAccount(set);
        }
        return null;
    }

    public static Unlocked getUnlocked()
    {
        return mUnlocked;
    }

    /// <summary>
    /// Changes the local balance only, and a negative num subtracts. Listeners are notified with
    /// the same account object. Returns null without notifying when no account is cached.
    /// </summary>
    public static Account addGoldBalance(int num)
    {
        if(mAccount == null)
        {
            return null;
        }

        mAccount.balance0 += num;
        
        if (mUpdateAccountEvent != null)
        {
            mUpdateAccountEvent(mAccount);
        }
        return mAccount;
    }

    public static Account addSilverBalance(int num)
    {
        if (mAccount == null)
        {
            return null;
        }

        mAccount.balance1 += num;

        if (mUpdateAccountEvent != null)
        {
            mUpdateAccountEvent(mAccount);
        }
        return mAccount;
    }

    /// <summary>
    /// setConstantValue receives the previous account (possibly null) before the swap, so the new
    /// object can take values from it. Passing null clears the cache without notifying listeners.
    /// </summary>
    public static Account setAccount(Account account)
    {
        if ( account != null)
        {

			account.setConstantValue(mAccount);
            mAccount = account;

			if(mUpdateAccountEvent != null)
			{
				mUpdateAccountEvent(mAccount);
			}

        }
        else
        {
            mAccount = null;
        }

        return mAccount;
    }

   
    public static UserPKInfo getUserPKInfo()
    {
        if (mUserPKInfo == null)
        {
            updateUserPKInfo();
        }
        return mUserPKInfo;
    }

    /// <summary>
    /// Passing null clears the cache and requests a refetch, so this returns null; the refetch only
    /// runs when mUser has an id.
    /// </summary>
    public static UserPKInfo setUserPKInfo(UserPKInfo userPKInfo)
    {
        if (userPKInfo != null)
        {
            mUserPKInfo = userPKInfo;
        }
        else
        {
            mUserPKInfo = null;
            updateUserPKInfo();
        }

        return mUserPKInfo;
    }
    
    /// <summary>
    /// Stores the value as given, including null, and raises no event.
    /// </summary>
    public static Unlocked setUnlocked(Unlocked unlocked)
    {
        mUnlocked = unlocked;
        return mUnlocked;
    }
    public static PlayInfo getPlayInfo()
    {
        return mPlayInfo;
    }
    public static void setPlayInfo(PlayInfo playInfo)
    {
        mPlayInfo = playInfo;
    }

    public static UserDetail getUserDetail()
    {
        return mUserDetail;
    }

    public static UserDetail setUserDetail(UserDetail detail)
    {
        mUserDetail = detail;
        return mUserDetail;
    }

    public static Binding getSinaBinding()
    {
        return mSinaBinding;
    }

    public static Binding setSinaBinding(Binding bind)
    {
        mSinaBinding = bind;
        return mSinaBinding;
    }

    public static Binding getQQBinding()
    {
        return mQQBinding;
    }

    /// <summary>
    /// Unlike setSinaBinding, this raises the binding event and passes both current bindings.
    /// </summary>
    public static Binding setQQBinding(Binding bind)
    {
        Debug.Log("setQQBinding ...");
        mQQBinding = bind;

        if (mUpdateBindingEvent != null)
        {
            mUpdateBindingEvent(mSinaBinding, mQQBinding);
        }
        return mQQBinding;
    }

    /// <summary>
    /// Replaces both bindings together and notifies listeners once, with the pair.
    /// </summary>
    public static void setBinding(Binding sinaBinding, Binding qqBinding)
    {
        Debug.Log("UserManager->setBindingSina: " + sinaBinding );
        Debug.Log("UserManager->setBindingQQ: " + qqBinding);
        mSinaBinding = sinaBinding;
        mQQBinding = qqBinding;

        if (mUpdateBindingEvent != null)
        {
            mUpdateBindingEvent(mSinaBinding, mQQBinding);
        }
    }

    /// <summary>
    /// Builds an "mm:ss" countdown to the next silver return: remaining = returnSilverDate +
    /// interval - now. timeUp is only ever set to true, never reset, so callers must initialise it.
    /// A null return can mean no account, no data, or time already up.
    /// </summary>
    public static string getTimeLess(ref bool timeUp)
    {
        if (mAccount == null)
        {
            return null;
        }
        long? returnSilverDate = mAccount.returnSilverDate;

        // A missing date, or an interval that is missing or 0, counts as time up.
        if (returnSilverDate == null || mAccount.returnSilverTimeInterval == null || mAccount.returnSilverTimeInterval == 0){
            timeUp = true;
            return null;
        }

        long currentTime = Util.getCurrentTimeInMilliseconds();

        long? timeDif = currentTime - returnSilverDate;
        if (timeDif == null){
            return null;
        }
        long? remainTime = mAccount.returnSilverTimeInterval - timeDif ;
        if(remainTime == null){
            return null;
        }
       
        if (remainTime <= 0)
        {
            timeUp = true;
            return null;
        }

        // seconds holds the milliseconds within the current minute, not whole seconds. minutes is
        // not capped, so 75 minutes prints as "75".
        long? seconds = remainTime % (1000 * 60);//remainTime % 60000
        long? minutes = remainTime / (1000 * 60);//remainTime / 60000
        StringBuilder sb = new StringBuilder();
        // Pads the millisecond count to at least five digits so that its first two characters are
        // the seconds. For example, 125,300 ms gives minutes 2 and 5,300 → "05300" → "02:05"; 800
        // ms gives "00800" → "00".
        if (seconds < 10 * 1000)
        {
            sb.Append("0");
        }
        if (seconds < 1000)
        {
            sb.Append("0");
        }
        sb.Append(seconds);

        StringBuilder sboth = new StringBuilder();
        if (minutes < 10)
        {
            sboth.Append("0");
        }
        sboth.Append(minutes);

        return sboth.ToString() + ":" + sb.ToString().Substring(0, 2);
    }

    /// <summary>
    /// Fetches all bindings and handles each entry the same way as updateBinding(List). Bindings
    /// that are missing from the reply are not cleared, and when a type repeats, the later entry
    /// wins.
    /// </summary>
    public static void updateBinding()
    {
        
        WeltelixAPI.User.getBindings2(new RPC.Callback(null,
        (res, headers) =>
        {
            Debug.Log("UserManager->updateBinding: " + res);
            //更新成功
            if (res != null && res.Length > 0)
            {
                GetBindingsResult _res = JsonUtil.DeserializeObject<GetBindingsResult>(res);

                if (_res != null)
                {
                    if (_res.code != null && (int)_res.code == 0 && _res.data != null)
                    {
                        int type;
                        string name;

                        Binding sinaBinding;
                        Binding qqBinding;

                        //处理返回的账户绑定信息
                        foreach (GetBindingsResult.BindingInfo b in _res.data)
                        {
                            type = b.type;
                            name = b.name;

                            // Reset on each pass, so each entry builds at most one new Binding of
                            // each type.
                            sinaBinding = null;
                            qqBinding = null;

                            // Entries of other types, or with a null or empty name, are skipped.
                            if (type == Constants.Binding.TYPE_WEIBO
                                && name != null && name.Length > 0)
                            {
                                sinaBinding = new Binding();
                                sinaBinding.name = name;
                                setSinaBinding(sinaBinding);
                            }

                            if (type == Constants.Binding.TYPE_OPEN_QQ
                                && name != null && name.Length > 0)
                            {
                                qqBinding = new Binding();
                                qqBinding.name = name;
                                setQQBinding(qqBinding);
                            }
                        }
                    }
                }
            }
        }));
    }

    /// <summary>
    /// The first user received is adopted as is. After that, only the listed profile fields are
    /// copied onto the existing object, so references held elsewhere stay valid, and fields such as
    /// id, extraStatus and reserve1–3 keep their local values. A null argument is ignored and
    /// raises no event.
    /// </summary>
    public static void updateUserInfo(User u)
    {
        if (u != null)
        {
            if(mUser == null)
            {
                mUser = u;
                if (mUpdateUserEvent != null)
                {
                    mUpdateUserEvent(mUser);
                }
                return;
            }
            mUser.status = u.status;
            mUser.vip = u.vip;
            mUser.typeId = u.typeId;
            mUser.nickname = u.nickname;
            mUser.figureUrl = u.figureUrl;
            mUser.figureUrlMid = u.figureUrlMid;
            mUser.figureUrlBig = u.figureUrlBig;
            mUser.gender = u.gender;
            mUser.area = u.area;
            mUser.vipExpire = u.vipExpire;
            mUser.updateDate = u.updateDate;

            if (mUpdateUserEvent != null)
            {
                mUpdateUserEvent(mUser);
            }
        }
    }

    /// <summary>
    /// Fetches the profile and merges it through updateUserInfo(User) when the code is 0.
    /// </summary>
    public static void updateUserInfo()
    {
        WeltelixAPI.User.getInfo(new RPC.Callback(
            (res, header) =>
            {
                if (res != null && res.Length > 0)
                {
                    UserInfoResult userInfoResult = JsonUtil.DeserializeObject<UserInfoResult>(res);
                    if (userInfoResult != null)
                    {
                        if (userInfoResult.code != null && (int)userInfoResult.code == 0)
                        {
                            User u = (User)userInfoResult.data;
                            updateUserInfo(u);
                        }
                    }
                }
            }));
    }

    /// <summary>
    /// 更新用户绑定信息
    /// </summary>
    /// <param name="binding"></param>
    public static void updateBinding(List<GetBindingsResult.BindingInfo> binding)
    {
        //binding如果为null，则不用进行更新
        if (binding == null)
        {
            Debug.Log("binding is null");
            return;
        }

        int type;
        string name;

        Binding sinaBinding;
        Binding qqBinding;

        foreach (GetBindingsResult.BindingInfo b in binding)
        {
            type = b.type;
            name = b.name;

            sinaBinding = null;
            qqBinding = null;

            if (type == Constants.Binding.TYPE_WEIBO
                && name != null && name.Length > 0)
            {
                sinaBinding = new Binding();
                sinaBinding.name = name;
                setSinaBinding(sinaBinding);
            }

            if (type == Constants.Binding.TYPE_OPEN_QQ
                && name != null && name.Length > 0)
            {
                qqBinding = new Binding();
                qqBinding.name = name;
                setQQBinding(qqBinding);
            }
        }
    }

    /// <summary>
    /// 更新账户信息
    /// </summary>
    /// <param name="setFunction"></param>
    public static void updateAccount(setValue<Account> setFunction = null)
    {
        if (mUser != null && mUser.id != null)
        {
            WeltelixAPI.Account.getAccount((long)mUser.id,
                new RPC.Callback(null, (res, headers) =>
                {
                    if (res != null && res.Length > 0)
                    {
                        ResultTemplate<Account> aRes = JsonUtil.DeserializeObject<ResultTemplate<Account>>(res);

                        if (aRes.code != null && (int)aRes.code == 0)
                        {
                            Account a = (Account)aRes.data;
                            setAccount(a);

                            if (setFunction != null)
                            {
                                setFunction(mAccount);
                            }
                        }
                    }
                }));
        }
    }

    /// <summary>
    /// 更新用户PK信息
    /// </summary>
    public static void updateUserPKInfo()
    {
        if (mUser != null && mUser.id != null)
        {
            WeltelixAPI.PK.getUserPKInfo(new RPC.Callback(null, (res, headers) =>
                {
                    Debug.Log("updateUserPKInfo:" + res);
                    if (res != null && res.Length > 0)
                    {
                        ResultTemplate<UserPKInfo> aRes = JsonUtil.DeserializeObject<ResultTemplate<UserPKInfo>>(res);

                        if (aRes.code != null && (int)aRes.code == 0 && aRes.data != null)
                        {
                            UserPKInfo a = (UserPKInfo)aRes.data;
                            setUserPKInfo(a);
                        }
                    }
                }));
        }
    }

    /// <summary>
    /// The box-key reply is read as GetPhoneNumResult, whose data carries boxKey. A null boxKey
    /// leaves mBoxKey unchanged.
    /// </summary>
    public static void updateBoxKey()
    {
        WeltelixAPI.PropShop.getPropBoxKey(new RPC.Callback(null, (res, headers) =>
            {
                Debug.Log("getPropBoxKey:" + res);
                if (res != null && res.Length > 0)
                {
                    GetPhoneNumResult aRes = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);

                    if (aRes != null && aRes.code != null && (int)aRes.code == 0)
                    {
                        if (aRes.data != null)
                        {
                            if (aRes.data.boxKey != null)
                            {
                                int boxKey = (int)aRes.data.boxKey;
                                Debug.Log("updateBoxKey:" + boxKey);
                                setBoxKey(boxKey);
                            }
                        }
                    }
                }
            }));
    }

    /// <summary>
    /// Sends the open request only while a key is held; the server's returned key value then
    /// replaces the local one.
    /// </summary>
    public static void openPropBox()
    {
        Debug.Log("openPropBox getBoxKey :" + getBoxKey());
        if(getBoxKey() <= 0)
        {
            return;
        }

        WeltelixAPI.PropShop.openPropBox(new RPC.Callback(null, (res, headers) =>
        {
            Debug.Log("openPropBox:" + res);
            if (res != null && res.Length > 0)
            {
                GetPhoneNumResult aRes = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);

                if (aRes != null && aRes.code != null && (int)aRes.code == 0)
                {
                    if (aRes.data != null)
                    {
                        if (aRes.data.boxKey != null)
                        {
                            int boxKey = (int)aRes.data.boxKey;
                            Debug.Log("openPropBox:" + boxKey);
                            setBoxKey(boxKey);
                        }
                    }
                }
            }
        }));
    }


    /// <summary>
    /// Calls getVipCount with 0 and stores the returned count unchanged.
    /// </summary>
    public static void updateVipCount()
    {
        Debug.Log("updateVipCount start");

        WeltelixAPI.Account.getVipCount(0, new RPC.Callback(null, (res, headers) =>
        {
            Debug.Log("updateVipCount:" + res);
            if (res != null && res.Length > 0)
            {
                GetPhoneNumResult aRes = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);

                if (aRes != null && aRes.code != null && (int)aRes.code == 0)
                {
                    if (aRes.data != null)
                    {
                        long vipCount = aRes.data.vipCount;
                        Debug.Log("updateVipCount:" + vipCount);
                        setVipCount(vipCount);
                    }
                }
            }
        }));    
    
    }

    /// <summary>
    /// Passes count to the server and then stores the returned value plus one. For example, a reply
    /// of 41 is stored as 42.
    /// </summary>
    public static void addVipCount(long count)
    {
        Debug.Log("addVipCount start");

        WeltelixAPI.Account.getVipCount(count, new RPC.Callback(null, (res, headers) =>
        {
            Debug.Log("addVipCount:" + res);
            if (res != null && res.Length > 0)
            {
                GetPhoneNumResult aRes = JsonUtil.DeserializeObject<GetPhoneNumResult>(res);

                if (aRes != null && aRes.code != null && (int)aRes.code == 0)
                {
                    if (aRes.data != null)
                    {
                        long vipCount = aRes.data.vipCount;
                        Debug.Log("addVipCount:" + vipCount);
                        setVipCount(vipCount + 1);
                    }
                }
            }
        }));

    }

    /// <summary>
    /// Adds experience locally only after the server confirms with code 0. getUserExp treats a null
    /// reserve2 as 0, so the first gain of 50 stores 50. The level is not recalculated here.
    /// </summary>
    public static void addUserExp(long exp)
    {
        WeltelixAPI.User.changeUserExp(exp,new RPC.Callback(null, (res, headers) =>
            {
                Debug.Log("changeUserExp:" + res);
                if (res != null && res.Length > 0)
                {
                    Result aRes = JsonUtil.DeserializeObject<Result>(res);
                    if (aRes != null && aRes.code != null && (int)aRes.code == 0)
                    {
                        if (mUser != null)
                        {
                            mUser.reserve2 = getUserExp() + exp;
                        }
                    }
                }
            }));
    }

    /// <summary>
    /// Writes User.level, a different field from the reserve1 value that getUserLevel returns.
    /// </summary>
    public static void updateUserLevel(int level)
    {
        if (mUser != null && mUser.id != null)
        {
            mUser.level = level;
        }
    }

    /// <summary>
    /// A null value starts an asynchronous fetch and stores null for now. The fetch calls back with
    /// a non-null value only, so this does not loop.
    /// </summary>
    public static void setLevelGrow(string level)
    {
        if (level == null)
        {
            updateLevelGrow();
        }
        levelGrow = level;
    }

    public static string getLevelGrow()
    {
        return levelGrow;
    }

    public static void updateLevelGrow()
    {
        // Requests the "user_level" config entry and stores its string value through setLevelGrow.
        WeltelixAPI.Config.getConfigByName("user_level", new RPC.Callback(null, (res, headers) =>
            {
                Debug.Log("updateLevelGrow:" + res);
                if (res != null && res.Length > 0)
                {
                    GetAppStoreUrlResult configResult = JsonUtil.DeserializeObject<GetAppStoreUrlResult>(res);
                    if (configResult != null)
                    {
                        if (configResult.code != null && (int)configResult.code == 0)
                        {
                            if (configResult.data != null && configResult.data.value != null)
                            {
                                string level = configResult.data.value;
                                setLevelGrow(level);
                            }
                        }
                    }
                }
            }));
    }

	/// <summary>
	/// 设置登录奖励信息
	/// </summary>
	/// <param name="list"></param>
	public static void setLoginAwards(List<LoginAward> list)
	{
		loginAwards = list;
	}

	public static List<LoginAward> getLoginAward()
	{
		return loginAwards;
	}

	/// <summary>
	/// Keeps only statistics with continueTimes &gt; 0; a null or zero-count value leaves the
	/// previous one in place.
	/// </summary>
	public static void setUserLoginStatistics(UserLoginStatistics uls)
	{
		if(uls != null && uls.continueTimes > 0)
		{
			userLoginStatistics = uls;
		}
	}

	public static UserLoginStatistics getUserLoginStatistics()
	{
		return userLoginStatistics;
	}

	/// <summary>
	/// A reply with code 0 but null data reaches setUserLoginStatistics as null and is ignored
	/// there.
	/// </summary>
	public static void updateUserLoginStatistics()
	{
		WeltelixAPI.User.getUserLoginStatistics(new RPC.Callback(
			(res, headers) => {
			if (res != null) {
				Debug.Log("updateUserLoginStatistics:" + res);
				ResultTemplate<UserLoginStatistics> result = JsonUtil.DeserializeObject<ResultTemplate<UserLoginStatistics>> (res);
				if (result != null) {
					
					if (result.code != null && (int)result.code == 0) {
						UserLoginStatistics data = (UserLoginStatistics)result.data;
						setUserLoginStatistics(data);
					}
				}
			}
		}));
	}

    /// <summary>
    /// 更新账户信息的事件监听器
    /// </summary>
    /// <param name="account"></param>
    public delegate void UpdateListener<T>(T account);


    /// <summary>
    /// 更新绑定账户信息的事件监听器
    /// </summary>
    public delegate void UpdateDoubleListener<T, E>(T t, E e);

    /// <summary>
    /// One-shot result callback used by getUser and by updateAccount and getAccount.
    /// </summary>
    public delegate void setValue<T>(T t);

}
