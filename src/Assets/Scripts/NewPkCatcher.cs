/*
 * Public-field record whose numeric fields default to zero when unassigned.
 */
using System;

public class NewPkCatcher
{
	public int id;
	public String name;
	public int type;
	public int subType;
	public int money;
	public long online;
	public long status;
	public long time;
	public long updateDate;
	public long createDate;
}
