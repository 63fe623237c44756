/*
 * Single or double mode values: None 0, Single 1, Double 2, Max 3.
 */
using System;

namespace ClientData
{
    public enum eSingleDouble
    {
        None = 0,
        Single = 1,
        Double = 2,
        Max = 3,
    }
}
