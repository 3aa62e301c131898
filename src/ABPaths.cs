/*
 * Static read-only accessors for storage paths and server settings. Each read of the two path
 * properties returns the current Unity Application path. ServerIP and ServerPort return private
 * static fields, and the shown properties have no setters.
 */
using UnityEngine;
public static partial class ABPaths
{
    /// <summary>
    /// Persistent 路径
    /// </summary>
    public static string PersistentDataPath
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>
    /// firstpackage路径
    /// </summary>
    public static string FirstPackagePath
    {
        get { return Application.streamingAssetsPath; }
    }

    static string c_ServerIP;
    public static string ServerIP
    {
        get
        {
            return c_ServerIP;
        }
    }

    static int c_ServerPort;
    public static int ServerPort
    {
        get
        {

            return c_ServerPort;
        }
    }

}
