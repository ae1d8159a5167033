/*
 * A shared set of analytics event name strings read through static getters, plus a SendEvent entry
 * point that takes an event name.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class AnalyticsEvents
    {
        public static string m_StartGame
        {
            get
            {
                return "Start Game";
            }
        }

        public static string m_LevelStars
        {
            get
            {
                // Unlike the others, this name and the next two end in a colon and a space, so any
                // text joined after them follows that separator.
                return "Level - Stars: ";
            }
        }

        public static string m_RestartLevel
        {
            get
            {
                return "Restart Level: ";
            }
        }

        public static string m_PlayingOnLevel
        {
            get
            {
                return "Playing On Level: ";
            }
        }

        public static string m_ZoomUsed
        {
            get
            {
                return "Zoom Used";
            }
        }

		public static void SendEvent(string _eventName){
		}
		
	}
}//TimeManager_Engine namespace end
