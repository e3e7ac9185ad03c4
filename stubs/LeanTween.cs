// Stand-in for the LeanTween tweening package: scale and move tweens advanced each frame by a
// hidden runner, with an optional ease and start delay.
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    easeOutBounce
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenRunner runner;

    // Tweens the local scale to `to` over `time` seconds.
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
    {
        return Add(new LTDescr(rectTrans, true, to, time));
    }

    // Tweens the world position to `to` over `time` seconds.
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(new LTDescr(gameObject.transform, false, to, time));
    }

    private static LTDescr Add(LTDescr tween)
    {
        // The runner lives on its own GameObject that survives scene loads; a destroyed one is remade.
        if (runner == null)
        {
            GameObject host = new GameObject("~LeanTween");
            Object.DontDestroyOnLoad(host);
            runner = host.AddComponent<LeanTweenRunner>();
        }
        tweens.Add(tween);
        return tween;
    }

    internal static void Advance(float deltaTime)
    {
        // Tweens started during this step wait for the next one.
        List<LTDescr> current = new List<LTDescr>(tweens);
        foreach (LTDescr tween in current)
        {
            if (tween.Step(deltaTime))
                tweens.Remove(tween);
        }
    }
}

public class LTDescr
{
    private readonly Transform target;
    private readonly bool isScale;
    private readonly Vector3 to;
    private readonly float time;
    private Vector3 from;
    private float delay;
    private float passed;
    private bool started;
    private bool bounce;

    internal LTDescr(Transform target, bool isScale, Vector3 to, float time)
    {
        this.target = target;
        this.isScale = isScale;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        bounce = easeType == LeanTweenType.easeOutBounce;
        return this;
    }

    // Seconds to wait before the tween starts; its start value is read when it starts.
    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    // Advances by deltaTime; true when finished or its target is gone.
    internal bool Step(float deltaTime)
    {
        if (target == null)
            return true;
        if (delay > 0)
        {
            delay -= deltaTime;
            if (delay > 0)
                return false;
            deltaTime = -delay;
            delay = 0;
        }
        if (!started)
        {
            started = true;
            from = isScale ? target.localScale : target.position;
        }

        passed += deltaTime;
        float ratio = time <= 0 ? 1 : System.Math.Min(1f, passed / time);
        float eased = bounce ? EaseOutBounce(ratio) : ratio;
        Vector3 value = ratio >= 1 ? to : from + (to - from) * eased;
        if (isScale)
            target.localScale = value;
        else
            target.position = value;
        return ratio >= 1;
    }

    private static float EaseOutBounce(float t)
    {
        if (t < 1 / 2.75f)
            return 7.5625f * t * t;
        if (t < 2 / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}

// The hidden driver: one per process, kept across scene loads.
internal sealed class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }
}
