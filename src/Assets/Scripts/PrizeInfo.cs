/*
 * Public-field prize record: money is a double, and ids and times are longs.
 */
using System;

public class PrizeInfo
{
	public int levelType;
	public int levelNum;
	public int rewardType;
	public long uId;
	public String userNickname;
	public String userIconUrl;
	public long goodId;
	public String goodIconUrl;
	public double money;
	public string content;
	public long updateTime;
}
