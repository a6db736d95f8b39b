/// <summary>
/// PK 结束后的状态（接着 Constants.FightStatus 的 END = 1）
/// </summary>
public class FightStatusEnum
{
	public const int FINISHED_ENEMY_WIN = 2;
	public const int FINISHED_MY_LOST = 3;
}
