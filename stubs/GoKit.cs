// Stand-in for the GoKit tween library: only the members that src/ calls, written from those callers.
// Tweens advance on scaled time each frame (the engine stand-in calls Go.update), drop themselves
// when their target is destroyed and call their complete handler when done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Go
{
    static readonly List<GoTween> mTweens = new List<GoTween>();

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        GoTween tween = new GoTween(target, duration, config);
        addTween(tween);
        return tween;
    }

    public static void addTween(GoTween tween)
    {
        tween.config.properties.ForEach(p => p.prepare(tween.target));
        mTweens.Add(tween);
    }

    internal static void update(float deltaTime)
    {
        foreach (GoTween tween in mTweens.ToList())
        {
            if (((Component)tween.target).gameObject.destroyed || tween.update(deltaTime))
            {
                mTweens.Remove(tween);
            }
        }
    }
}

public abstract class AbstractGoTween
{
    public int id;
}

public class GoTween : AbstractGoTween
{
    internal readonly object target;
    internal readonly GoTweenConfig config;
    readonly float mDuration;
    float mElapsed;
    Action<AbstractGoTween> mOnComplete;

    public GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.config = config;
        mDuration = duration;
    }

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete) => mOnComplete = onComplete;

    /// <summary>
    /// Moves every property on by the time given; true once the tween is done.
    /// </summary>
    internal bool update(float deltaTime)
    {
        mElapsed += deltaTime;
        float t = Math.Min(mElapsed / mDuration, 1f);
        config.properties.ForEach(p => p.apply(target, t, mElapsed));
        if (t < 1f)
        {
            return false;
        }
        mOnComplete?.Invoke(this);
        return true;
    }
}

public class GoTweenConfig
{
    internal readonly List<AbstractTweenProperty> properties = new List<AbstractTweenProperty>();

    public GoTweenConfig addTweenProperty(AbstractTweenProperty tweenProperty)
    {
        properties.Add(tweenProperty);
        return this;
    }

    public GoTweenConfig colorProp(string propertyName, Color endValue) => addTweenProperty(new ColorTweenProperty(propertyName, endValue));
}

public abstract class AbstractTweenProperty
{
    /// <summary>
    /// Takes the start value from the target when the tween is added.
    /// </summary>
    internal abstract void prepare(object target);

    internal abstract void apply(object target, float t, float elapsed);
}

/// <summary>
/// Tweens one Vector3 of a Transform from where it stands to the end value.
/// </summary>
public abstract class TransformTweenProperty : AbstractTweenProperty
{
    readonly Func<Transform, Vector3> mGet;
    readonly Action<Transform, Vector3> mSet;
    readonly bool mIsRelative;
    Vector3 mStart;
    Vector3 mEnd;

    protected TransformTweenProperty(Vector3 endValue, bool isRelative, Func<Transform, Vector3> get, Action<Transform, Vector3> set)
    {
        mEnd = endValue;
        mIsRelative = isRelative;
        mGet = get;
        mSet = set;
    }

    internal override void prepare(object target)
    {
        mStart = mGet((Transform)target);
        if (mIsRelative)
        {
            mEnd += mStart;
        }
    }

    internal override void apply(object target, float t, float elapsed) => mSet((Transform)target, mStart + (mEnd - mStart) * t);
}

public class PositionTweenProperty : TransformTweenProperty
{
    public PositionTweenProperty(Vector3 endValue, bool isRelative = false)
        : base(endValue, isRelative, transform => transform.position, (transform, value) => transform.position = value)
    {
    }
}

public class ScaleTweenProperty : TransformTweenProperty
{
    public ScaleTweenProperty(Vector3 endValue)
        : base(endValue, false, transform => transform.localScale, (transform, value) => transform.localScale = value)
    {
    }
}

/// <summary>
/// Tweens a Color property, found by name on the target.
/// </summary>
class ColorTweenProperty : AbstractTweenProperty
{
    readonly string mPropertyName;
    readonly Color mEnd;
    PropertyInfo mProperty;
    Color mStart;

    public ColorTweenProperty(string propertyName, Color endValue)
    {
        mPropertyName = propertyName;
        mEnd = endValue;
    }

    internal override void prepare(object target)
    {
        mProperty = target.GetType().GetProperty(mPropertyName);
        mStart = (Color)mProperty.GetValue(target);
    }

    internal override void apply(object target, float t, float elapsed) => mProperty.SetValue(target, new Color(
        mStart.r + (mEnd.r - mStart.r) * t, mStart.g + (mEnd.g - mStart.g) * t, mStart.b + (mEnd.b - mStart.b) * t, mStart.a + (mEnd.a - mStart.a) * t));
}

/// <summary>
/// Jiggles the position within the magnitude for the duration, then puts it back.
/// </summary>
class ShakeTweenProperty : AbstractTweenProperty
{
    readonly Vector3 mMagnitude;
    Vector3 mBase;

    public ShakeTweenProperty(Vector3 magnitude) => mMagnitude = magnitude;

    internal override void prepare(object target) => mBase = ((Transform)target).position;

    internal override void apply(object target, float t, float elapsed) =>
        ((Transform)target).position = t < 1f ? mBase + mMagnitude * (float)Math.Sin(elapsed * 60f) : mBase;
}

public static class GoKitTweenExtensions
{
    public static GoTween shake(this Transform self, float duration, Vector3 shakeMagnitude) =>
        Go.to(self, duration, new GoTweenConfig().addTweenProperty(new ShakeTweenProperty(shakeMagnitude)));

    public static GoTween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative) =>
        Go.to(self, duration, new GoTweenConfig().addTweenProperty(new PositionTweenProperty(endValue, isRelative)));
}
