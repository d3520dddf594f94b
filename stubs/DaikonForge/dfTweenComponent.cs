// Stand-in for Daikon Forge's tween components: a Component's field or property moved from StartValue to EndValue over Length seconds.
using System;
using System.Reflection;
using UnityEngine;

// A member of a component, read and written by reflection.
[Serializable]
public class dfComponentMemberInfo
{
    public Component Component;
    public string MemberName;

    MemberInfo Member()
    {
        const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var t = Component.GetType(); t != null; t = t.BaseType)
        {
            var m = (MemberInfo)t.GetProperty(MemberName, f) ?? t.GetField(MemberName, f);
            if (m != null) return m;
        }
        throw new MissingMemberException(Component.GetType().Name, MemberName);
    }
    public object GetValue() => Member() is PropertyInfo p ? p.GetValue(Component) : ((FieldInfo)Member()).GetValue(Component);
    public void SetValue(object value)
    {
        if (Member() is PropertyInfo p) p.SetValue(Component, value);
        else ((FieldInfo)Member()).SetValue(Component, value);
    }
}

// Timing, loops and events; runs on unscaled time so GUI tweens still play while the game is paused by timeScale.
public abstract class dfTweenComponentBase : dfTweenPlayableBase
{
    public dfComponentMemberInfo Target = new dfComponentMemberInfo();
    public float Length = 1f, Delay;
    public dfTweenLoopType LoopType;
    public dfPlayDirection Direction;
    public AnimationCurve AnimationCurve;  // easing of the 0..1 progress; null is linear
    public bool AutoRun, StartValueIsOffset, EndValueIsOffset;
    public event TweenNotification TweenStarted, TweenStopped, TweenCompleted;
    protected bool captured;
    float elapsed;

    [field: SerializeField] public override string TweenName { get; set; }
    public dfTweenState State { get; private set; }
    public override bool IsPlaying => State == dfTweenState.Started || State == dfTweenState.Playing;

    protected abstract void Begin();          // fixes the start and end values for this run
    protected abstract void Apply(float time); // writes the value at eased progress time

    public void Start() { if (AutoRun) Play(); }
    public void Update() { if (IsPlaying) Advance(Time.unscaledDeltaTime); }

    // Restarts when already playing; with no Delay the start value is applied at once.
    public override void Play()
    {
        Stop();
        elapsed = 0;
        State = dfTweenState.Started;
        Advance(0);
    }
    public override void Stop()
    {
        if (!IsPlaying) return;
        State = dfTweenState.Stopped;
        TweenStopped?.Invoke(this);
    }
    public override void Reset()
    {
        Stop();
        if (!captured) Begin();
        Apply(Ease(Direction == dfPlayDirection.Reverse ? 1 : 0));
    }

    float Ease(float p) => AnimationCurve != null ? AnimationCurve.Evaluate(p) : p;
    void Advance(float dt)
    {
        elapsed += dt;
        float t = elapsed - Delay;
        if (t < 0) return;
        if (State == dfTweenState.Started)
        {
            State = dfTweenState.Playing;
            Begin();
            TweenStarted?.Invoke(this);
        }
        // A small tolerance, so that frames of float dt adding up to Length finish the run.
        bool done = LoopType == dfTweenLoopType.Once && t >= Length - 1e-4f;
        float p = Length > 0 && !done ? t / Length : 1f;
        if (LoopType == dfTweenLoopType.Loop) p %= 1f;
        else if (LoopType == dfTweenLoopType.PingPong) { p %= 2f; if (p > 1f) p = 2f - p; }
        else p = Math.Min(p, 1f);
        Apply(Ease(Direction == dfPlayDirection.Reverse ? 1 - p : p));
        if (done)
        {
            State = dfTweenState.Stopped;
            TweenCompleted?.Invoke(this);
        }
    }
}

public abstract class dfTweenComponent<T> : dfTweenComponentBase
{
    public T StartValue, EndValue;
    T from, to;

    public abstract T offset(T lhs, T rhs);
    public abstract T evaluate(T startValue, T endValue, float time);
    public static float Lerp(float startValue, float endValue, float time) => startValue + (endValue - startValue) * time;

    // Offsets are taken from the member's value when the run starts.
    protected override void Begin()
    {
        T now = StartValueIsOffset || EndValueIsOffset ? (T)Target.GetValue() : default;
        from = StartValueIsOffset ? offset(now, StartValue) : StartValue;
        to = EndValueIsOffset ? offset(now, EndValue) : EndValue;
        captured = true;
    }
    protected override void Apply(float time) => Target.SetValue(evaluate(from, to, time));
}
