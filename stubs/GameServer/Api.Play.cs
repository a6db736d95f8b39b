// Part of the game-server stand-in: play/* — the capsule machine (扭蛋): free draws a day, diamonds, weighted prizes.
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		[Route("play/loadCapsules")]
		object LoadCapsules(Request r)
		{
			return Ok(r.User.Capsules(r.State));
		}

		/// <summary>
		/// id: the capsule. A free draw while today's are left, else its price in diamonds (balance0).
		/// The prize is given here (diamonds, gold, a toy); exp the client reports itself with user/changeUserExp.
		/// </summary>
		[Route("play/capsuleAward")]
		object CapsuleAward(Request r)
		{
			Account a = r.User;
			CapsuleSeed c = r.State.Seed.Capsules.FirstOrDefault(x => x.Id == r.Int("id"));
			if (c == null) {
				return Fail(-6, "参数错误");
			}
			int used = a.CapsuleUsedToday(c.Id);
			bool free = used < c.Free;
			if (!free && a.Balance0 < c.Price) {
				return Fail(20, "钱币不够了");
			}
			if (free) {
				a.CapsuleUsed[c.Id] = used + 1;
			} else {
				a.Balance0 -= c.Price;
			}
			int roll = r.State.Random.Next(c.Prizes.Sum(p => p.Weight));
			CapsulePrize prize = c.Prizes.First(p => (roll -= p.Weight) < 0);
			ToySeed toy = prize.Type == 3 ? r.State.Seed.Toy(prize.ToyId) : null;
			if (prize.Type == 0) {
				a.Balance0 += prize.Num;
			} else if (prize.Type == 1) {
				a.Balance1 += prize.Num;
			} else if (toy != null) {
				a.AddToy(toy.Id, 1);
			}
			string[] units = { "钻石", "金币", "经验" };
			r.State.CapsuleShows.Add(new CapsuleShowSeed { UserName = a.Nickname, Type = prize.Type,
				Name = toy != null ? toy.Name : prize.Num + units[prize.Type], Config = toy != null ? toy.MidIconUrl : null });
			if (toy == null) {
				return Ok(new { type = prize.Type, isFree = free, num = prize.Num });
			}
			return Ok(new { type = prize.Type, isFree = free, num = 1, toyLevel = toy.ToyLevel, toyUrl = toy.AssetUrl, toyName = toy.Name,
				toyType = prize.ToyType });
		}

		/// <summary>The latest capsule prizes of all players (CapsuleShow).</summary>
		[Route("play/capsuleShowAward")]
		object CapsuleShowAward(Request r)
		{
			return Ok(r.State.CapsuleShows.AsEnumerable().Reverse().Take(20)
				.Select(s => new { userName = s.UserName, name = s.Name, type = s.Type, config = s.Config }).ToList());
		}
	}
}
