/*
 * Three static social-app checks, each of which returns false without checking anything.
 */
using UnityEngine;

public class MobileUtility : MonoBehaviour
{
	public static bool CheckFacebook ()
	{
        return false;
	}

	public static bool CheckTwitter ()
	{
        return false;
	}

	public static bool CheckInstagram()
	{
        return false;
	}
}
