/*
 * Holds a level's settings as public fields that callers set directly. The only logic turns an
 * index from 0 to 9 into one of the ten float values a0–a9.
 */
using System;

public class LevelConfig
{
    public Nullable<int> refreshCost;
    public Nullable<int> catchCost;
    public Nullable<int> minLevel;
    public int unlockCost;

    public String descUrl;

    public float catchForce;

    public Nullable<int> rtype;
    public Nullable<int> reward;
    public Nullable<int> authType;
    public Nullable<int> order;

    public Nullable<long> startTime;
    public Nullable<long> endTime;
    public Nullable<long> showTimeInterval;
    public Nullable<int> phaseNum;

    /// <summary>
    /// Ten float values read only through getPriceByIndex; an unassigned one stays at the float
    /// default of 0.
    /// </summary>
    public float a0;
    public float a1;
    public float a2;
    public float a3;
    public float a4;
    public float a5;
    public float a6;
    public float a7;
    public float a8;
    public float a9;

    public Nullable<int> g0;
    public Nullable<int> g1;
    public Nullable<int> g2;
    public Nullable<int> g3;
    public Nullable<int> g4;
    public Nullable<int> g5;
    public Nullable<int> g6;
    public Nullable<int> g7;
    public Nullable<int> g8;
    public Nullable<int> g9;

    /// <summary>
    /// Returns a0–a9 for index 0–9. Any other index, negatives included, falls out of the switch
    /// and returns 0f, the same as an unassigned value; for example getPriceByIndex(10) gives 0f.
    /// </summary>
    public float getPriceByIndex(int index)
    {
        switch (index)
        {
            case 0:
                return this.a0;
            case 1:
                return this.a1;
            case 2:
                return this.a2;
            case 3:
                return this.a3;
            case 4:
                return this.a4;
            case 5:
                return this.a5;
            case 6:
                return this.a6;
            case 7:
                return this.a7;
            case 8:
                return this.a8;
            case 9:
                return this.a9;
        }
        return 0f;
    }
}
