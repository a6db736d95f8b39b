/*
 * Holds a cost, a force and a rate for each of five catcher indices, one field per index. Each
 * getter maps index 0 to 4 onto the matching field.
 */
using System;

/// <summary>
/// 夹子配置: 5种夹子各自的附加费用, 附加力度和概率
/// </summary>
public class CatcherConfig
{
	public int cost0;
	public int cost1;
	public int cost2;
	public int cost3;
	public int cost4;

	public float force0;
	public float force1;
	public float force2;
	public float force3;
	public float force4;

	public double rate0;
	public double rate1;
	public double rate2;
	public double rate3;
	public double rate4;

	public int getCost(int index)
	{
		switch (index)
		{
			case 0:
				return this.cost0;
			case 1:
				return this.cost1;
			case 2:
				return this.cost2;
			case 3:
				return this.cost3;
			case 4:
				return this.cost4;
		}
		// An index outside 0 to 4 gives 0 instead of throwing. getForce and getRate behave the
		// same way.
		return 0;
	}

	public float getForce(int index)
	{
		switch (index)
		{
			case 0:
				return this.force0;
			case 1:
				return this.force1;
			case 2:
				return this.force2;
			case 3:
				return this.force3;
			case 4:
				return this.force4;
		}
		return 0f;
	}

	public double getRate(int index)
	{
		switch (index)
		{
			case 0:
				return this.rate0;
			case 1:
				return this.rate1;
			case 2:
				return this.rate2;
			case 3:
				return this.rate3;
			case 4:
				return this.rate4;
		}
		return 0;
	}
}
