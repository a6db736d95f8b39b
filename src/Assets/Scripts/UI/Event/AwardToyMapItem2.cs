/*
 * Shows up to sixteen toy slots, each with an icon, a count label, a level label and a suo object,
 * from a toy list handed in through setUserToys. Start tints later textures gray and hides every
 * suo object. Update then waits until a list has been supplied and draws it once through initUi.
 * initUi asks ImageCache for each toy's icon, and the callback styles the slot in one of two ways.
 * If the toy's level is within the user's level, the slot gets a plain icon and a count. Otherwise
 * it shows its suo object, a gray icon and a "Lv" label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AwardToyMapItem2 : MonoBehaviour
{
	/// <summary>
	/// Null until setUserToys is called, and Update draws nothing while it is null. Element i fills
	/// slot i, and elements past index 15 are never shown.
	/// </summary>
	private List<Toy> mUserToys;

	/// <summary>
	/// Icon targets, where toyN shows mUserToys[N]; the same index pairs labelN, suoN and
	/// toyLevelN.
	/// </summary>
	public GameObject toy0;
	public GameObject toy1;
	public GameObject toy2;
	public GameObject toy3;
	public GameObject toy4;
	public GameObject toy5;
	public GameObject toy6;
	public GameObject toy7;
	public GameObject toy8;
	public GameObject toy9;
	public GameObject toy10;
	public GameObject toy11;
	public GameObject toy12;
	public GameObject toy13;
	public GameObject toy14;
	public GameObject toy15;

	/// <summary>
	/// Count labels, set from Toy.userToy in both display branches.
	/// </summary>
	public GameObject label0;
	public GameObject label1;
	public GameObject label2;
	public GameObject label3;
	public GameObject label4;
	public GameObject label5;
	public GameObject label6;
	public GameObject label7;
	public GameObject label8;
	public GameObject label9;
	public GameObject label10;
	public GameObject label11;
	public GameObject label12;
	public GameObject label13;
	public GameObject label14;
	public GameObject label15;

	/// <summary>
	/// Hidden for every slot in Start, and shown again only for toys whose level is null or above
	/// userLevel.
	/// </summary>
	public GameObject suo0;
	public GameObject suo1;
	public GameObject suo2;
	public GameObject suo3;
	public GameObject suo4;
	public GameObject suo5;
	public GameObject suo6;
	public GameObject suo7;
	public GameObject suo8;
	public GameObject suo9;
	public GameObject suo10;
	public GameObject suo11;
	public GameObject suo12;
	public GameObject suo13;
	public GameObject suo14;
	public GameObject suo15;

	/// <summary>
	/// Level labels, written only by initContent, so slots whose toy level is reached keep whatever
	/// text they already hold.
	/// </summary>
	public GameObject toyLevel0;
	public GameObject toyLevel1;
	public GameObject toyLevel2;
	public GameObject toyLevel3;
	public GameObject toyLevel4;
	public GameObject toyLevel5;
	public GameObject toyLevel6;
	public GameObject toyLevel7;
	public GameObject toyLevel8;
	public GameObject toyLevel9;
	public GameObject toyLevel10;
	public GameObject toyLevel11;
	public GameObject toyLevel12;
	public GameObject toyLevel13;
	public GameObject toyLevel14;
	public GameObject toyLevel15;

	/// <summary>
	/// Gray tint passed to NGUIUtil.setTextureContent for toys whose level is not reached. It is
	/// assigned in Start, which Unity runs before the first Update, so initUi never sees it unset.
	/// </summary>
	private Color aColor;

	/// <summary>
	/// Cleared after the first draw and never set again, so a later setUserToys call does not
	/// redraw the slots.
	/// </summary>
	private bool mUpdate = true;

	/// <summary>
	/// A field initializer runs once when the component instance is created, so this holds the
	/// level at that moment and ignores later level changes.
	/// </summary>
	private int userLevel = (int)UserManager.getUserLevel ();

	/// <summary>
	/// Only stores the list. Drawing happens on the next Update once the list is non-null.
	/// </summary>
	public void setUserToys(List<Toy> userToys){
		mUserToys = userToys;
	}

	private void Start(){
		// Each channel is 166/255, about 0.65, with full alpha. Unity converts the Vector4 to a
		// Color implicitly.
		aColor = new Vector4(166/255f,166/255f,166/255f,1);
	    initSuo();
	}
	
	private void Update(){
		// Checking mUpdate first makes this a one-shot draw, and the null check defers the draw
		// until setUserToys has supplied a list.
		if(mUpdate && mUserToys != null){
			initUi();
			mUpdate = false;
		}
	}
	
	/// <summary>
	/// Styles a slot whose toy level is null or above userLevel. It shows the suo object, draws the
	/// icon with the gray tint and fills both the level label and the count label.
	/// </summary>
	private void initContent(GameObject suo,GameObject mToy,GameObject label,GameObject level,Toy toy,Texture2D tt){
		suo.SetActiveRecursively(true);
		NGUIUtil.setTextureContent (mToy,tt,aColor);
		// The label shows one more than the stored level, so a toyLevel of 2 shows "Lv3" and a
		// null level shows "Lv1".
		NGUIUtil.setLblContent (level, "Lv"+(toy.toyLevel!=null ? toy.toyLevel+1:1));
		// A null or zero count shows "0". Any other value, including a negative one, is printed as
		// it is.
		if(toy.userToy == null || toy.userToy == 0){
			NGUIUtil.setLblContent (label, ""+0);
		} else {
			NGUIUtil.setLblContent (label, ""+toy.userToy + "");
		}
	}

	/// <summary>
	/// Each slot's appearance is set inside its image callback, so slots are styled only after
	/// ImageCache delivers the texture, possibly out of order. The callbacks index mUserToys when
	/// they run, not when they are registered.
	/// </summary>
	private void initUi(){
		// An empty list requests nothing, so every slot keeps its prefab state with its suo object
		// hidden by Start.
		if (mUserToys.Count > 0) {
			ImageCache.get (this.gameObject,mUserToys[0].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
				// Null levels count as not reached. For example, with userLevel 5 a toyLevel of 5
				// takes this branch, while a toyLevel of 6 or null goes to initContent.
				if(mUserToys[0].toyLevel != null && mUserToys[0].toyLevel <= userLevel){
					setToyLabel(mUserToys[0],label0);
					suo0.SetActiveRecursively(false);
					NGUIUtil.setTextureContent (toy0,tt);
				} else {
					initContent(suo0,toy0,label0,toyLevel0,mUserToys[0],tt);
				}
			});
			// Each deeper slot is requested only if the list holds that index. A list of 3 toys
			// therefore fills slots 0 to 2 and leaves the rest untouched.
			if (mUserToys.Count > 1) {
				ImageCache.get (this.gameObject,mUserToys[1].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
					if(mUserToys[1].toyLevel != null && mUserToys[1].toyLevel <= userLevel){
						setToyLabel(mUserToys[1],label1);
						suo1.SetActiveRecursively(false);
						NGUIUtil.setTextureContent (toy1,tt);
					} else {
						initContent(suo1,toy1,label1,toyLevel1,mUserToys[1],tt);
					}
				});

				if (mUserToys.Count > 2) {
					ImageCache.get (this.gameObject,mUserToys[2].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
						if(mUserToys[2].toyLevel != null && mUserToys[2].toyLevel <= userLevel){
							setToyLabel(mUserToys[2],label2);
							suo2.SetActiveRecursively(false);
							NGUIUtil.setTextureContent (toy2,tt);
						} else {
							initContent(suo2,toy2,label2,toyLevel2,mUserToys[2],tt);
						}
					});
					if (mUserToys.Count > 3) {
						ImageCache.get (this.gameObject,mUserToys[3].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
							if(mUserToys[3].toyLevel != null && mUserToys[3].toyLevel <= userLevel){
								setToyLabel(mUserToys[3],label3);
								suo3.SetActiveRecursively(false);
								NGUIUtil.setTextureContent (toy3,tt);
							} else {
								initContent(suo3,toy3,label3,toyLevel3,mUserToys[3],tt);
							}
						});
						if (mUserToys.Count > 4) {
							ImageCache.get (this.gameObject,mUserToys[4].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
								if(mUserToys[4].toyLevel != null && mUserToys[4].toyLevel <= userLevel){
									setToyLabel(mUserToys[4],label4);
									suo4.SetActiveRecursively(false);
									NGUIUtil.setTextureContent (toy4,tt);
								} else {
									initContent(suo4,toy4,label4,toyLevel4,mUserToys[4],tt);
								}
							});

							if (mUserToys.Count > 5) {
								ImageCache.get (this.gameObject,mUserToys[5].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
									if(mUserToys[5].toyLevel != null && mUserToys[5].toyLevel <= userLevel){
										setToyLabel(mUserToys[5],label5);
										suo5.SetActiveRecursively(false);
										NGUIUtil.setTextureContent (toy5,tt);
									} else {
										initContent(suo5,toy5,label5,toyLevel5,mUserToys[5],tt);
									}
								});
								if (mUserToys.Count > 6) {
									ImageCache.get (this.gameObject,mUserToys[6].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
										if(mUserToys[6].toyLevel != null && mUserToys[6].toyLevel <= userLevel){
											setToyLabel(mUserToys[6],label6);
											suo6.SetActiveRecursively(false);
											NGUIUtil.setTextureContent (toy6,tt);
										} else {
											initContent(suo6,toy6,label6,toyLevel6,mUserToys[6],tt);
										}
									});
									if (mUserToys.Count > 7) {
										ImageCache.get (this.gameObject,mUserToys[7].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
											if(mUserToys[7].toyLevel != null && mUserToys[7].toyLevel <= userLevel){
												setToyLabel(mUserToys[7],label7);
												suo7.SetActiveRecursively(false);
												NGUIUtil.setTextureContent (toy7,tt);
											} else {
												initContent(suo7,toy7,label7,toyLevel7,mUserToys[7],tt);
											}
										});

										if (mUserToys.Count > 8) {
											ImageCache.get (this.gameObject,mUserToys[8].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
												if(mUserToys[8].toyLevel != null && mUserToys[8].toyLevel <= userLevel){
													setToyLabel(mUserToys[8],label8);
													suo8.SetActiveRecursively(false);
													NGUIUtil.setTextureContent (toy8,tt);
												} else {
													initContent(suo8,toy8,label8,toyLevel8,mUserToys[8],tt);
												}
											});
											if (mUserToys.Count > 9) {
												ImageCache.get (this.gameObject,mUserToys[9].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
													if(mUserToys[9].toyLevel != null && mUserToys[9].toyLevel <= userLevel){
														setToyLabel(mUserToys[9],label9);
														suo9.SetActiveRecursively(false);
														NGUIUtil.setTextureContent (toy9,tt);
													} else {
														initContent(suo9,toy9,label9,toyLevel9,mUserToys[9],tt);
													}
												});

												if (mUserToys.Count > 10) {
													ImageCache.get (this.gameObject,mUserToys[10].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
														if(mUserToys[10].toyLevel != null && mUserToys[10].toyLevel <= userLevel){
															setToyLabel(mUserToys[10],label10);
															suo10.SetActiveRecursively(false);
															NGUIUtil.setTextureContent (toy10,tt);
														} else {
															initContent(suo10,toy10,label10,toyLevel10,mUserToys[10],tt);
														}
													});
													if (mUserToys.Count > 11) {
														ImageCache.get (this.gameObject,mUserToys[11].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
															if(mUserToys[11].toyLevel != null && mUserToys[11].toyLevel <= userLevel){
																setToyLabel(mUserToys[11],label11);
																suo11.SetActiveRecursively(false);
																NGUIUtil.setTextureContent (toy11,tt);
															} else {
																initContent(suo11,toy11,label11,toyLevel11,mUserToys[11],tt);
															}
														});
														if (mUserToys.Count > 12) {
															ImageCache.get (this.gameObject,mUserToys[12].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
																if(mUserToys[12].toyLevel != null && mUserToys[12].toyLevel <= userLevel){
																	setToyLabel(mUserToys[12],label12);
																	suo12.SetActiveRecursively(false);
																	NGUIUtil.setTextureContent (toy12,tt);
																} else {
																	initContent(suo12,toy12,label12,toyLevel12,mUserToys[12],tt);
																}
															});
															if (mUserToys.Count > 13) {
																ImageCache.get (this.gameObject,mUserToys[13].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
																	if(mUserToys[13].toyLevel != null && mUserToys[13].toyLevel <= userLevel){
																		setToyLabel(mUserToys[13],label13);
																		suo13.SetActiveRecursively(false);
																		NGUIUtil.setTextureContent (toy13,tt);
																	} else {
																		initContent(suo13,toy13,label13,toyLevel13,mUserToys[13],tt);
																	}
																});
																if (mUserToys.Count > 14) {
																	ImageCache.get (this.gameObject,mUserToys[14].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
																		if(mUserToys[14].toyLevel != null && mUserToys[14].toyLevel <= userLevel){
																			setToyLabel(mUserToys[14],label14);
																			suo14.SetActiveRecursively(false);
																			NGUIUtil.setTextureContent (toy14,tt);
																		} else {
																			initContent(suo14,toy14,label14,toyLevel14,mUserToys[14],tt);
																		}
																	});
																	// Slot 15 is the last slot, and list entries beyond
																	// it get no request.
																	if (mUserToys.Count > 15) {
																		ImageCache.get (this.gameObject,mUserToys[15].midIconUrl,delegate(Texture2D tt, System.Object aobj) {
																			if(mUserToys[15].toyLevel != null && mUserToys[15].toyLevel <= userLevel){
																				setToyLabel(mUserToys[15],label15);
																				NGUIUtil.setTextureContent (toy15,tt);
																				suo15.SetActiveRecursively(false);
																			} else {
																				initContent(suo15,toy15,label15,toyLevel15,mUserToys[15],tt);
																			}
																		});
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Count label for a toy whose level is reached. Null, zero or negative counts all show "0",
	/// and positive counts are printed as they are.
	/// </summary>
	private void setToyLabel(Toy toy,GameObject label){
		if(toy.userToy != null && toy.userToy > 0){
			NGUIUtil.setLblContent (label, ""+toy.userToy + "");
		} else {
			NGUIUtil.setLblContent (label, ""+0);
		}
	}

	/// <summary>
	/// Runs from Start so that no suo object is visible before initUi decides which slots need one.
	/// </summary>
	private void initSuo(){
		suo0.SetActiveRecursively (false);
		suo1.SetActiveRecursively (false);
		suo2.SetActiveRecursively (false);
		suo3.SetActiveRecursively (false);
		suo4.SetActiveRecursively (false);
		suo5.SetActiveRecursively (false);
		suo6.SetActiveRecursively (false);
		suo7.SetActiveRecursively (false);
		suo8.SetActiveRecursively (false);
		suo9.SetActiveRecursively (false);
		suo10.SetActiveRecursively (false);
		suo11.SetActiveRecursively (false);
		suo12.SetActiveRecursively (false);
		suo13.SetActiveRecursively (false);
		suo14.SetActiveRecursively (false);
		suo15.SetActiveRecursively (false);
	}
}
