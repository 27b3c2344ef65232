/*
 * Singleton player save record, stored through LocalDataBase as PlayerData.json. InitLockList
 * creates and saves the unlock lists on first use. ZeroUpdateData performs the daily rollover: it
 * compares now with the stored next-midnight string, then advances the sign-in day and resets the
 * sign-in flags.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerData : LocalDataBase<PlayerData>
{
    private static PlayerData mInstance = null;

    public static PlayerData Instance
    {
        get
        {
            // Instance does not call Load, so the fields keep their constructor defaults until
            // Load runs.
            if (mInstance == null)
            {
                mInstance = new PlayerData();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Written with DateTime.ToString and read back with DateTime.Parse, both in the current
    /// culture.
    /// </summary>
    public string pTomorrowZeroTime;
    public string pOffLineTime;

    public int MagnetCount;
    public int GiantCount;

    private PlayerData()
    {
        // These repeat or add to the field initializers, and a later Load overwrites all of them
        // with saved values.
        pMusic = true;
        pLevel = 1;
        pExp = 0;
        pDiamond = 0;
        pMoney = 0;
    }

    public int pLevel;

    public int pExp;

    public double pDiamond;

    public double pMoney;

    public int levelNum;

    public int pVersion;

    public string pMoneyStr;

    public string pDiamondStr;

    public int pUse;

    // 角色解锁路径列表
    public List<int> pLockList;

    public List<int> pLockADList;


    public List<int> pLevelLock;

    public bool pSign;

    public bool pDoubleSign;

    public bool pSignOne;

    public bool pMusic = true;

    public int pSound = 1;

    public int pSignDay = 1;

    public void InitLockList()
    {
        // Only pLockList is checked, but all three lists are built together: two lists of 9 zeros,
        // plus pLevelLock with 25 entries where entry 0 is 1.
        if (pLockList == null)
        {
            pLockList = new List<int>();
            pLockADList = new List<int>();
            pLevelLock = new List<int>();
            for (int i = 0; i < 8 + 1; i++)
            {
                pLockList.Add(0);
                pLockADList.Add(0);
            }
            for (int i = 0; i < 25; i++)
            {
                if (i == 0)
                {
                    pLevelLock.Add(1);
                }
                else
                {
                    pLevelLock.Add(0);
                }

            }
            Save();
        }
    }

    /// <summary>
    /// Seconds since the Unix epoch by default, milliseconds when bSeconds is false.
    /// </summary>
    public static long GetTimeStamp(bool bSeconds = true)
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        if (bSeconds)
        {

            // Convert.ToInt64 rounds to the nearest whole value rather than truncating, so 2.6 s
            // gives 3.
            return Convert.ToInt64(ts.TotalSeconds);
        }
        else
        {
            return Convert.ToInt64(ts.TotalMilliseconds);
        }
    }

    /// <summary>
    /// Zeroes the update data.
    /// </summary>
    /// <returns><c>true</c>, if update data was zeroed, <c>false</c> otherwise.</returns>
    public Boolean ZeroUpdateData()
    {
        Boolean flag = false;

        DateTime dtDateTime = GetTomorrowZeroTime(DateTime.Now);
        string dateTimeStr = dtDateTime.ToString();
        // On the first call only the next midnight is recorded, and the method returns false.
        if (string.IsNullOrEmpty(pTomorrowZeroTime))
        {
            pTomorrowZeroTime = dateTimeStr;
            this.Save();
        }
        else
        {
            // Once the local clock passes the stored midnight, the next midnight from now is
            // stored, so several missed days count as a single rollover.
            if (DateTime.Now > DateTime.Parse(pTomorrowZeroTime))
            {
                // pSignDay grows only if the player had signed in, and the flags reset only while
                // the new pSignDay is 7 or less. With pSignDay 7 and pSign true, pSignDay becomes
                // 8 and the flags stay set.
                if (this.pSign)
                {
                    this.pSignDay++;
                }
                if (this.pSignDay <= 7)
                {
                    this.pSign = false;
                    this.pDoubleSign = false;
                    this.pSignOne = false;
                }
                flag = true;
                pTomorrowZeroTime = dateTimeStr;
                this.Save();
            }
        }
        return flag;
    }

    /// <summary>
    /// 获取第二天0点时间
    /// </summary>
    /// <param name="datetime"></param>
    /// <returns></returns>
    private static DateTime GetTomorrowZeroTime(DateTime datetime)
    {
        DateTime tomorrow = datetime.Add(new TimeSpan(1, 0, 0, 0));
        // Adding a day before dropping the time lets month and year ends roll over correctly.
        return new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day);
    }
}
