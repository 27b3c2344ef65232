/*
 * Two pairs of parallel seven-entry tables: SignType with SignNum gives each index's normal reward
 * kind and amount, and SignDoubleType with SignDoubleNum gives its doubled reward.
 */
using UnityEngine;

public class SignData
{
    public static string[] SignType = new string[7] { "Coin", "Coin", "Coin", "Coin", "Coin", "Coin", "Coin" };
    public static int[] SignNum = new int[7] { 50, 100, 200, 500, 1000, 2000, 3000 };


    public static string[] SignDoubleType = new string[7] { "Coin", "Skin2", "Coin", "Coin", "Coin", "Coin", "Skin5" };
    public static int[] SignDoubleNum = new int[7] { 100, 1, 400, 1000, 2000, 4000, 1 };
    

}
