/*
 * Plain record of a product id, types string and order.
 */
using System;

public class GoodItemConfig
{
	public String iapProductId;
	public String types;
	public int order;
}
