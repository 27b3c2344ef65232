/*
 * Parallel nine-entry tables: the same index gives a shop item's way of being obtained in GetWay
 * and its amount in GetMoney.
 */
using UnityEngine;

public class ShopData
{
    /// <summary>
    /// 对应获取方式
    /// </summary>
    public static string[] GetWay = new string[9] { "Coin", "Sign", "Coin", "Coin", "Sign", "Coin", "AD", "AD", "AD" };

    /// <summary>
    /// 获取的金币数量
    /// </summary>
    public static int[] GetMoney = new int[9] { 1000, 1, 2000, 4000, 1, 5000, 2, 2, 2 };
}
