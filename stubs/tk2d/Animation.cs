// Plain stand-in for 2D Toolkit (sprite animation), written from the game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One frame of a clip: the sprite it shows and, when triggerEvent is set or eventInfo is not empty,
/// an event that the animator raises as it passes the frame.</summary>
[Serializable]
public class tk2dSpriteAnimationFrame
{
    public tk2dSpriteCollectionData spriteCollection;
    public int spriteId;
    public bool triggerEvent;
    public string eventInfo = "";

    internal bool RaisesEvent { get { return triggerEvent || !string.IsNullOrEmpty(eventInfo); } }
}

/// <summary>A named clip: frames shown at fps; it lasts frames.Length / fps seconds per pass.</summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public const float DefaultFps = 30f;

    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = DefaultFps;
    public WrapMode wrapMode = WrapMode.Loop;

    /// <summary>A one-frame clip of the given name, for a name that the library lacks.</summary>
    internal static tk2dSpriteAnimationClip Placeholder(string name)
    {
        return new tk2dSpriteAnimationClip { name = name, frames = new[] { new tk2dSpriteAnimationFrame() } };
    }
}

/// <summary>A library of clips.</summary>
public class tk2dSpriteAnimation : UnityEngine.Object
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        if (clips != null)
            foreach (var clip in clips)
                if (clip != null && clip.name == name) return clip;
        return null;
    }
}

/// <summary>Plays clips of its Library in game time (LateUpdate), shows their frames on the tk2dBaseSprite of the
/// same object, raises AnimationEventTriggered for event frames as it passes them, and at the end of a Once clip
/// stops and raises AnimationCompleted. Loop clips play until stopped.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    [SerializeField] private tk2dSpriteAnimation library;
    [SerializeField] private int defaultClipId;
    public bool playAutomatically;

    [NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    [NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    [NonSerialized] private tk2dSpriteAnimationClip currentClip;
    [NonSerialized] private bool playing;
    [NonSerialized] private float clipTime;      // seconds since the clip started
    [NonSerialized] private int passedFrames;    // last frame entered since the clip started, counting loops (-1: none yet)
    [NonSerialized] private Dictionary<string, tk2dSpriteAnimationClip> placeholders;

    public tk2dSpriteAnimation Library
    {
        get { return library; }
        set { library = value; }
    }

    public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }

    public bool Playing { get { return playing; } }

    private tk2dSpriteAnimationClip DefaultClip
    {
        get
        {
            if (library != null && library.clips != null && defaultClipId >= 0 && defaultClipId < library.clips.Length)
                return library.clips[defaultClipId];
            return null;
        }
    }

    private void Start()
    {
        if (playAutomatically) Play();
    }

    /// <summary>Plays the current clip again, else the library's default clip.</summary>
    public void Play()
    {
        Play(currentClip ?? DefaultClip ?? ClipNamed("default"));
    }

    public void Play(string name)
    {
        Play(ClipNamed(name));
    }

    /// <summary>Starts the clip from its first frame, unless it is already the one playing.</summary>
    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null) return;
        if (playing && clip == currentClip) return;
        currentClip = clip;
        playing = true;
        clipTime = 0f;
        passedFrames = -1;
        ShowFrame(0);
    }

    public void Stop()
    {
        playing = false;
    }

    /// <summary>Shows frame n of the current clip (the default clip if none) and continues from there.</summary>
    public void SetFrame(int n)
    {
        if (currentClip == null) currentClip = DefaultClip ?? ClipNamed("default");
        int count = FrameCount(currentClip);
        n = Mathf.Clamp(n, 0, count - 1);
        clipTime = n / Fps(currentClip);
        passedFrames = n;
        ShowFrame(n);
    }

    public virtual void LateUpdate()
    {
        UpdateAnimation(Time.deltaTime);
    }

    public void UpdateAnimation(float deltaTime)
    {
        if (!playing || currentClip == null) return;
        var clip = currentClip;
        int count = FrameCount(clip);
        clipTime += deltaTime;
        int reached = (int)(clipTime * Fps(clip));   // the frame now due, counting loops
        bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
        if (once && reached >= count)
        {
            RaiseEvents(clip, count - 1);
            if (currentClip != clip || !playing) return;
            playing = false;
            ShowFrame(count - 1);
            if (AnimationCompleted != null) AnimationCompleted(this, clip);
            return;
        }
        RaiseEvents(clip, reached);
        if (currentClip == clip && playing) ShowFrame(reached % count);
    }

    // Enters the frames after the last one entered, up to and including 'upTo' (counting loops), raising their events.
    private void RaiseEvents(tk2dSpriteAnimationClip clip, int upTo)
    {
        int count = FrameCount(clip);
        while (passedFrames < upTo)
        {
            passedFrames++;
            int frame = passedFrames % count;
            if (clip.frames != null && frame < clip.frames.Length && clip.frames[frame] != null && clip.frames[frame].RaisesEvent
                && AnimationEventTriggered != null)
                AnimationEventTriggered(this, clip, frame);
            if (currentClip != clip || !playing) return;   // a handler started another clip or stopped this one
        }
    }

    private void ShowFrame(int frame)
    {
        var clip = currentClip;
        if (clip == null || clip.frames == null || frame < 0 || frame >= clip.frames.Length) return;
        var f = clip.frames[frame];
        if (f == null || f.spriteCollection == null) return;
        var sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null) sprite.SetSprite(f.spriteCollection, f.spriteId);
    }

    private tk2dSpriteAnimationClip ClipNamed(string name)
    {
        var clip = library != null ? library.GetClipByName(name) : null;
        if (clip != null) return clip;
        if (placeholders == null) placeholders = new Dictionary<string, tk2dSpriteAnimationClip>();
        if (!placeholders.TryGetValue(name, out clip)) placeholders[name] = clip = tk2dSpriteAnimationClip.Placeholder(name);
        return clip;
    }

    private static int FrameCount(tk2dSpriteAnimationClip clip)
    {
        return clip.frames != null && clip.frames.Length > 0 ? clip.frames.Length : 1;
    }

    private static float Fps(tk2dSpriteAnimationClip clip)
    {
        return clip.fps > 0f ? clip.fps : tk2dSpriteAnimationClip.DefaultFps;
    }
}
