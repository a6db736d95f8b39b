/*
 * Holds four public Int32 fields: price, id, reserver0 and reserver1. Each starts at zero.
 */
using System;

public class Capsule
{
    public Int32 price = new Int32();
    public Int32 id = new Int32();
    public Int32 reserver0 = new Int32();
    public Int32 reserver1 = new Int32();
}
