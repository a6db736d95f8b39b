/*
 * Scrolls a ticker of global exchange feed messages. Start fetches the feed once into a static
 * list. LateUpdate, every mRefreshDivider milliseconds or whenever the current label is empty,
 * writes the next message into the next label and tweens the old label up while the new one slides
 * up from below. Labels are reused round-robin, and the outgoing label's finished tween
 * deactivates it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net;

public class Paomadeng : MonoBehaviour
{
	/// <summary>
	/// Static, so the last fetched feed and the change time are shared by every instance; Start
	/// resets the time so a new instance changes at its first chance.
	/// </summary>
	static List<ExchangeFeed> mContents = null;
	public long mRefreshDivider = 3000;
	public GameObject [] mGOLbl;
	static long mLastTime = 0;
	int mShowIndex = 0;
	bool mMarquee = false;
	
	void Start ()
    {
		mLastTime = 0;
		getMsg();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void LateUpdate(){
		if(mGOLbl != null && mContents != null){
			
			// With the default 3000, the ticker moves every 3 seconds. An empty current label
			// forces a change at once, which fills the first label before the timer elapses.
			if((Util.getCurrentTimeInMilliseconds() - mLastTime) > mRefreshDivider ||
			   NGUIUtil.getLabelValue( mGOLbl[getLblIndex(mShowIndex)]) == null ||
			   NGUIUtil.getLabelValue( mGOLbl[getLblIndex(mShowIndex)]).Length <= 0
			){
				// After the first change, a feed of fewer than two messages stops further changes,
				// so a single message stays in place.
				if (mShowIndex > 0 && mContents.Count < 2){
					//do nothing when result is not correct
				}else{
					doChangeAnim();
					mLastTime = Util.getCurrentTimeInMilliseconds();
				}
			}
		}
	}
	
	int getLblIndex(int index){
		// With three labels, index 4 maps to label 1; the array needs at least one label, since a
		// zero length divides by zero.
		return index % mGOLbl.Length;
	}
	
	void doChangeAnim(){
		// Increments first, so the outgoing label is at mShowIndex-1 and the incoming one at
		// mShowIndex; going from 0 to 1 moves label 0 out and label 1 in.
		setNextContent(++mShowIndex);

		TweenPosition tp0 = TweenPosition.Begin(mGOLbl[getLblIndex(mShowIndex-1)], 0.5f, new Vector3(0,45,0));
		mGOLbl[getLblIndex(mShowIndex)].transform.localPosition = new Vector3(0,-45,0);
		mGOLbl[getLblIndex(mShowIndex)].SetActiveRecursively(true);
		TweenPosition tp1 = TweenPosition.Begin(mGOLbl[getLblIndex(mShowIndex)], 0.5f, new Vector3(0,0,0));
		tp0.method = UITweener.Method.EaseIn;
		tp1.method = UITweener.Method.EaseIn;
		tp0.eventReceiver = gameObject;
		// The callback reads mShowIndex when the tween ends and hides the label just before the
		// current one.
		tp0.callWhenFinished = "disableLastLbl";
	}
	
	public void disableLastLbl(){
		mGOLbl[getLblIndex(mShowIndex - 1)].SetActiveRecursively(false);
	}
	
	void setNextContent(int showIndex)
	{
		if(mGOLbl != null && mContents != null){
			int mGOLblCount = mGOLbl.Length;
			int mContentsCount = mContents.Count;
			if(mContentsCount <= 0)
				return;
			
			// Messages and labels wrap separately: with 5 messages and 2 labels, index 6 shows
			// message 1 in label 0.
			ExchangeFeed item = mContents[showIndex % mContentsCount];
			// The bracketed tags are NGUI colour markup that makes the nickname white.
			string str = "恭喜 [ffffff]"+item.nickname + "[-] " + item.content;
			NGUIUtil.setLblContent(mGOLbl[showIndex % mGOLblCount], str);	
		}
			
	}
	
	void getMsg()
	{
		WeltelixAPI.Feed.getGlobalExchangeFeed(new RPC.Callback(null, delegate(string res, WebHeaderCollection headers) {
			if(res != null && res.Length > 0){
				ResultTemplate<List<ExchangeFeed>> result = (ResultTemplate<List<ExchangeFeed>>)JsonUtil.DeserializeObject<ResultTemplate<List<ExchangeFeed>>>(res);
				if(result!=null && result.code.GetValueOrDefault() == 0 && result.code.HasValue){
					// The previous list is emptied before the new data replaces it.
					if(mContents != null){
						mContents.Clear();
					}
					mContents = result.data;	
				}
			}
		}, null, null));
	}
}
