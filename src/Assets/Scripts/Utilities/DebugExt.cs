/*
 * A shared static list of saved times, plus an attribute with no members.
 */
using System;
using System.Collections.Generic;

public static class DebugExt
{
    public static List<float> Times = new List<float>();

    public static void SaveTime(float time)
    {
        Times.Add(time);
    }
}

public class DisplayWithoutEditAttribute : Attribute
{
}
