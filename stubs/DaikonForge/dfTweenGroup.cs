// Stand-in for Daikon Forge's dfTweenGroup: plays its tweens together or one after another, then raises TweenCompleted.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class dfTweenGroup : dfTweenPlayableBase
{
    public enum TweenGroupMode { Concurrent, Sequence }
    public List<dfTweenPlayableBase> Tweens = new List<dfTweenPlayableBase>();
    public TweenGroupMode Mode;
    public bool AutoRun;
    public event TweenNotification TweenCompleted;
    bool playing;
    Coroutine run;

    [field: SerializeField] public override string TweenName { get; set; }
    public override bool IsPlaying => playing;

    public void Start() { if (AutoRun) Play(); }

    public override void Play()
    {
        Stop();
        playing = true;
        run = StartCoroutine(Run());
    }
    public override void Stop()
    {
        if (!playing) return;
        if (run != null) StopCoroutine(run);
        run = null;
        playing = false;
        foreach (var t in Tweens) if (t) t.Stop();
    }
    public override void Reset()
    {
        Stop();
        foreach (var t in Tweens) if (t) t.Reset();
    }

    IEnumerator Run()
    {
        if (Mode == TweenGroupMode.Concurrent)
        {
            foreach (var t in Tweens) if (t) t.Play();
            while (Tweens.Exists(t => t && t.IsPlaying)) yield return null;
        }
        else
            foreach (var t in Tweens)
            {
                if (!t) continue;
                t.Play();
                while (t && t.IsPlaying) yield return null;
            }
        playing = false;
        run = null;
        TweenCompleted?.Invoke(this);
    }
}
