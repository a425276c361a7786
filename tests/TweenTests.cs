/*
 * Checks DOTweenBuilder against the stepped engine loop. Make builds an inactive object holding at
 * most one move, rotation and scale entry, leaving the other lists null. Each test sets options,
 * activates the object, steps frames and compares transforms with Near, which allows a summed
 * error of 0.05. The InSine check shows that 25 frames are half of a one-second tween, and the
 * other timings follow from that. Call reaches private methods by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using Common;
using CSGUI;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TweenTests
{
    static DOTweenBuilder Make(DOTweenMove move, DOTweenRotation rotation = null, DOTweenScale scale = null)
    {
        GameObject go = new GameObject("tween");
        // Created inactive so fields can be set before the test activates the object and the tween
        // starts.
        go.SetActive(false);
        DOTweenBuilder b = go.AddComponent<DOTweenBuilder>();
        b.mDOTweenMove = move == null ? null : new List<DOTweenMove> { move };
        b.mDOTweenRotation = rotation == null ? null : new List<DOTweenRotation> { rotation };
        b.mDOTweenScale = scale == null ? null : new List<DOTweenScale> { scale };
        return b;
    }

    static void Near(float x, float y, float z, Vector3 v)
    {
        // Sums the absolute per-axis differences; the failure message shows the actual vector.
        Assert.True(System.Math.Abs(v.x - x) + System.Math.Abs(v.y - y) + System.Math.Abs(v.z - z) < 0.05f, $"({v.x}, {v.y}, {v.z})");
    }

    static void Call(DOTweenBuilder b, string name)
    {
        typeof(DOTweenBuilder).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, null);
    }

    [Fact]
    public void LocalMovePlaysOverASecondOnceActive()
    {
        EngineLoop.Reset();
        DOTweenBuilder b = Make(new DOTweenMove { value = new Vector3(0, 2, 0) });
        DOTweenBuilder sine = Make(new DOTweenMove { value = new Vector3(0, 2, 0), easeType = Ease.InSine });
        b.gameObject.SetActive(true);
        sine.gameObject.SetActive(true);
        EngineLoop.RunFrames(25);
        // At half time the default ease has covered 1.5 of 2, past the 1 a linear ease would give.
        Near(0, 1.5f, 0, b.transform.localPosition);
        // InSine is 1 − cos(t·π/2); at t = 0.5 that gives 2 × (1 − cos(π/4)) ≈ 0.586.
        Near(0, 2 * (1 - Mathf.Cos(Mathf.PI / 4)), 0, sine.transform.localPosition);
        EngineLoop.RunFrames(26);
        Near(0, 2, 0, b.transform.localPosition);
    }

    [Fact]
    public void BlendMoveDelayedRotationAndSpeedBasedScaleReachTheirValues()
    {
        EngineLoop.Reset();
        // A world blend move from x = 1 keeps x and adds 2 to y; the rotation waits 0.5 s, so it
        // is halfway (45°) after one second; the speed-based scale is only about 1.5 to 1.65 by
        // then.
        DOTweenBuilder b = Make(new DOTweenMove { value = new Vector3(0, 2, 0), transformType = eDOTweenTransformType.eBlendWorld },
            new DOTweenRotation { value = new Vector3(0, 90, 0), delay = 0.5f, easeType = Ease.Linear },
            new DOTweenScale { value = new Vector3(2, 2, 2), speedBased = true, easeType = Ease.Linear });
        b.transform.position = new Vector3(1, 0, 0);
        b.gameObject.SetActive(true);
        EngineLoop.RunFrames(50);
        Near(1, 2, 0, b.transform.position);
        Near(0, 45, 0, b.transform.eulerAngles);
        Assert.InRange(b.transform.localScale.x, 1.5f, 1.65f);
        EngineLoop.RunFrames(40);
        Near(0, 90, 0, b.transform.eulerAngles);
        Near(2, 2, 2, b.transform.localScale);
    }

    [Fact]
    public void SharedIdTakesTheSharedLists()
    {
        EngineLoop.Reset();
        // Registers a shared tween named up that moves to y = 3 in half a second.
        SlotPrefabCollection.Instance.DOTweenInfos.Add(new DOTweenInfo { name = "up",
            mDOTweenMove = new List<DOTweenMove> { new DOTweenMove { value = new Vector3(0, 3, 0), duration = 0.5f } } });
        DOTweenBuilder b = Make(new DOTweenMove { value = new Vector3(5, 0, 0) });
        // A shared ID replaces the builder's own list with the registered one, the same list
        // instance, so the x move of 5 never plays.
        b.sharedTweenID = "up";
        DOTweenBuilder own = Make(new DOTweenMove { value = new Vector3(5, 0, 0), duration = 0.5f });
        // An empty ID keeps the builder's own list.
        own.sharedTweenID = "";
        b.gameObject.SetActive(true);
        own.gameObject.SetActive(true);
        EngineLoop.RunFrames(30);
        Near(0, 3, 0, b.transform.localPosition);
        Near(5, 0, 0, own.transform.localPosition);
        Assert.Same(SlotPrefabCollection.Instance.GetDOTweenInfo("up").mDOTweenMove, b.mDOTweenMove);
    }

    [Fact]
    public void RestartModeDisableRewindRunRestartAndDestroy()
    {
        EngineLoop.Reset();
        DOTweenBuilder b = Make(new DOTweenMove { value = new Vector3(0, 2, 0), easeType = Ease.Linear });
        b.PlayMode = eDOTweenPlayMode.eRestart;
        // A disabled component on an active object still plays: linear over one second, 25 frames
        // reach y = 1.
        b.enabled = false;
        b.gameObject.SetActive(true);
        EngineLoop.RunFrames(25);
        Near(0, 1, 0, b.transform.localPosition);
        // In restart mode, enabling the component rewinds at once and plays again from zero.
        b.enabled = true;
        Near(0, 0, 0, b.transform.localPosition);
        EngineLoop.RunFrames(25);
        Near(0, 1, 0, b.transform.localPosition);

        // Deactivating rewinds to the start; reactivating plays again.
        b.gameObject.SetActive(false);
        EngineLoop.RunFrames(10);
        Near(0, 0, 0, b.transform.localPosition);
        b.gameObject.SetActive(true);
        EngineLoop.RunFrames(25);
        Near(0, 1, 0, b.transform.localPosition);

        Call(b, "DORewind");
        EngineLoop.RunFrames(10);
        Near(0, 0, 0, b.transform.localPosition);
        Call(b, "Run");
        EngineLoop.RunFrames(25);
        Near(0, 1, 0, b.transform.localPosition);
        // Restart rewinds immediately; five linear frames are a tenth of a second, giving y = 0.2.
        Call(b, "Restart");
        Near(0, 0, 0, b.transform.localPosition);
        EngineLoop.RunFrames(5);
        Near(0, 0.2f, 0, b.transform.localPosition);

        GameObject go = b.gameObject;
        Object.Destroy(go);
        EngineLoop.RunFrame();
        // Once the object is destroyed, no tween remains for DOTween.Restart to act on, so it
        // returns 0.
        Assert.Equal(0, DOTween.Restart(go, true));
    }
}
