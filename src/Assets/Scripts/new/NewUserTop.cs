using System;

public class NewUserTop {
	
	public User user;
	/**
	 * User Id
	 */
	public long userId;
	/**
	 * User name
	 */
	public String userName;
	/**
	 * User figure
	 */
	public String userFigure;

   public int vip;
	/**
     * Vip expire
     */
   public long vipExpire;

	public int type;

	public long totalToy;
		
	
	/**
	 * 金币总数 number of gold coins
	 */
	public long totalGold;
	
	/**
	 * 兑换总数 total number of exchanged prizes (currency)
	 */
	public long totalExchange;
}
