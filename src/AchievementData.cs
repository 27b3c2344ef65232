/// <summary>
/// Static tables of achievement targets. Each count array holds five ascending targets followed by
/// a 0 sentinel. The diamond reward array has five entries, one per tier.
/// </summary>
public class AchievementData
{
	// 每行代表一个大类型的成就，例如：爆金币，累计登录游戏奖次
	// 按顺序分为5小类并设置目标达成值和对应奖励，最后一个数字目标值为0的认为是成就全部完成

	public static int[] s_RewardDiamond = { 5, 10, 15, 20, 25 };
	
	public static int[] s_FireGunCount = { 10, 50, 500, 5000, 20000,0 };
	public static int[] s_KillCount = { 50, 200, 500, 1000, 5000,0 };
	public static int[] s_GetCoinCount = { 500, 2000, 5000, 10000, 20000,0 };

	public static int[] s_InGameCount = { 5, 20, 50, 100, 200 ,0};
	public static int[] s_TryRoleCount = { 1, 3, 6, 10, 20 ,0};

	public static int[] s_LoginCount = { 1, 2, 3, 4, 5 ,0};

	public static int[] s_SkinCount = { 1, 5, 10, 15, 20 ,0};
}
