/*
 * Static ReadData has an empty body, so calling it does nothing.
 */
using UnityEngine;

public static class TableExtra
{
    public static void ReadData()
    {

    }
}
