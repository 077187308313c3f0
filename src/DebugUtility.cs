/*
 * Writes a log message with a prefix, in debug builds only.
 */
using UnityEngine;

public static class DebugUtility
{
    public static void DebugLog(string str)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Testing :" + str);
        }
    }

}
