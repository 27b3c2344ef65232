/*
 * Serializable holder for the move time of floating props; Default gives zero.
 */
using System;
using UnityEngine;

[Serializable]
public struct AirModel
{
    //浮空物体移动时间
    public float airMoveTime;

    public static AirModel Default()
    {
        AirModel aModel;
        aModel.airMoveTime = 0;
        return aModel;
    }
}
