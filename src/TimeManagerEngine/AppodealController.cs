/*
 * A class holding Android and iOS app key strings and a static Init method that callers invoke
 * with no arguments.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class AppodealController
	{
        [SerializeField]
        private static string m_AndroidAppKey = "YOUR_ANDROID_APP_KEY";
        [SerializeField]
        private static string m_iOSAppKey = "YOUR_IOS_APP_KEY";

        public static void Init()
        {
        }
    }
}
