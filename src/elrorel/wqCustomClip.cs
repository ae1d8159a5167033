/*
 * A small animation clip made of keys (time, alpha, scale) set as Unity's Inspector would, in time
 * order. Alpha and scale at a given time come from plain linear interpolation between the two keys
 * around it; before the first key and after the last one the nearest key holds. The clip ends at the
 * time of its last key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace elrorel
{
    public class wqCustomClip : MonoBehaviour
    {
        [Serializable]
        public class Key
        {
            public float time;
            public float alpha = 1f;
            public Vector3 scale = Vector3.one;
        }

        public List<Key> keys = new List<Key>();

        public float MaxAnimTime
        {
            get { return keys.Count > 0 ? keys[keys.Count - 1].time : 0f; }
        }

        public bool IsAnimFinished(float time)
        {
            return time >= MaxAnimTime;
        }

        public float GetAlphaValue(float time)
        {
            if (keys.Count == 0)
            {
                return 1f;
            }
            Key from, to;
            float t = Locate(time, out from, out to);
            return from.alpha + (to.alpha - from.alpha) * t;
        }

        public Vector3 GetScale(float time)
        {
            if (keys.Count == 0)
            {
                return Vector3.one;
            }
            Key from, to;
            float t = Locate(time, out from, out to);
            return Vector3.Lerp(from.scale, to.scale, t);
        }

        /// Finds the keys around the time and how far (0..1) the time is from the first to the second.
        private float Locate(float time, out Key from, out Key to)
        {
            from = keys[0];
            to = keys[0];
            if (time <= keys[0].time)
            {
                return 0f;
            }
            for (int i = 1; i < keys.Count; i++)
            {
                from = keys[i - 1];
                to = keys[i];
                if (time < to.time)
                {
                    float span = to.time - from.time;
                    return span > 0f ? (time - from.time) / span : 1f;
                }
            }
            from = to;
            return 0f;
        }
    }
}
