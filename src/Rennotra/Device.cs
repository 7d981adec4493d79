/*
 * IsIpad always returns false, whatever device the code runs on.
 */
using UnityEngine;

namespace Rennotra
{
public static class Device
{
    public static bool IsIpad()
    {
        return false;
    }
}
}
