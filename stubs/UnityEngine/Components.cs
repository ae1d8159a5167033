// Plain stand-in for Unity's timed components (Animation, Animator, AudioSource, ParticleSystem) and UnityEngine.UI,
// written from the game's callers. What plays reports isPlaying for its clip's length of game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        /// The clip's animation events; a clip made with only a name and a length fires its events at its end.
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public sealed class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip clip;
        AnimationClip playing;
        float playedAt;

        public void AddClip(AnimationClip c, string newName) { c.name = newName; clips.Add(c); }
        public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c.name == name); }
        public bool Play() { return Start(clip); }
        public bool Play(string animation) { return Start(GetClip(animation)); }
        bool Start(AnimationClip c)
        {
            if (c == null) return false;
            playing = c;
            playedAt = Time.time;
            return true;
        }
        public void Stop() { playing = null; }
        /// <summary>
        /// Play never loops in this stub. isPlaying turns false once the clip's length of game time
        /// has passed, whatever its wrap mode. In Unity a looping clip stays playing until stopped.
        /// </summary>
        public bool isPlaying { get { return playing != null && Time.time - playedAt < playing.length; } }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public float speed { get; set; } = 1f;
        int state;
        float stateTime;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        /// A trigger leads to the state of the same name, where the controller has one.
        public void SetTrigger(string name) { triggers.Add(name); if (Clip(StringToHash(name)) != null) Play(name); }
        public void Play(string stateName) { Play(StringToHash(stateName)); }
        public void Play(int stateNameHash) { Play(stateNameHash, 0, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state = stateNameHash; stateTime = Time.time - normalizedTime;
            playing = Clip(stateNameHash); played = normalizedTime * (playing != null ? playing.length : 0f); fired = 0;
        }

        /// The controller's states, one clip each (named as the state): playing a state fires its clip's
        /// animation events on this object's scripts as the clip passes their times, at the animator's speed.
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip playing;
        float played;
        int fired;
        AnimationClip Clip(int hash) { return clips.FirstOrDefault(c => StringToHash(c.name) == hash || StringToHash("Base Layer." + c.name) == hash); }
        void Update()
        {
            if (playing == null) return;
            played += Time.deltaTime * speed;
            AnimationClip clip = playing;
            var due = clip.events.OrderBy(e => e.time).Where(e => e.time <= played || played >= clip.length).ToList();
            for (; fired < due.Count && playing == clip; fired++)
                gameObject.SendMessage(due[fired].functionName, SendMessageOptions.DontRequireReceiver);
        }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Here normalizedTime is elapsed game seconds times speed. Unity's is a fraction of
            // the state's length, where 1 means one full pass. For example, 2 s into a 4 s clip
            // gives 2 here and 0.5 in Unity.
            return new AnimatorStateInfo { fullPathHash = state, normalizedTime = (Time.time - stateTime) * speed };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioListener : Behaviour { }

    public class RectTransform : Transform { }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        bool playing, paused;
        float played, resumedAt;

        /// <summary>
        /// Playback position here advances with real time only, so pitch has no effect on time or
        /// on when isPlaying ends. In Unity a higher pitch plays the clip faster.
        /// </summary>
        float Position { get { return played + (playing && !paused ? Time.realtimeSinceStartup - resumedAt : 0f); } }
        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || Position < clip.length); }
        }
        public float time { get { return clip == null || clip.length <= 0f ? 0f : loop ? Position % clip.length : Math.Min(Position, clip.length); } }
        public void Play() { playing = true; paused = false; played = 0f; resumedAt = Time.realtimeSinceStartup; }
        public void Stop() { playing = paused = false; played = 0f; }
        public void Pause() { if (playing && !paused) { played = Position; paused = true; } }
        public void UnPause() { if (paused) { paused = false; resumedAt = Time.realtimeSinceStartup; } }
    }


    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
        }
        public struct MainModule
        {
            internal ParticleSystem system;
            public float duration { get { return system.duration; } }
            public MinMaxCurve startLifetime { get { return new MinMaxCurve(system.startLifetime); } }
            public bool loop { get { return system.loop; } }
        }
        public float duration = 1f, startLifetime = 1f;
        public bool loop;
        public float startRotation { get; set; }
        float playedAt = float.NegativeInfinity;
        public MainModule main { get { return new MainModule { system = this }; } }
        public void Play() { playedAt = Time.time; }
        public void Stop() { playedAt = float.NegativeInfinity; }
        /// <summary>
        /// This stub has an empty body. Unity removes all particles currently alive.
        /// </summary>
        public void Clear() { }
        /// <summary>
        /// A non-looping system reports playing for exactly duration seconds after Play;
        /// startLifetime is ignored. Unity keeps isPlaying true while emitted particles are still
        /// alive.
        /// </summary>
        public bool isPlaying { get { return loop ? !float.IsNegativeInfinity(playedAt) : Time.time - playedAt < duration; } }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Image image { get { return GetComponent<Image>(); } }
        public SpriteState spriteState { get; set; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
