// Stand-in for the NGUI 3 widgets, panel, input field and tweens the game's scripts use (state only, no drawing).
using UnityEngine;

public class UIWidget : MonoBehaviour { public float alpha = 1f; }

public class UITexture : UIWidget { public Texture mainTexture { get; set; } }

public class UILabel : UIWidget { public string text = ""; }

public class UIPanel : MonoBehaviour { public int depth; public float alpha = 1f; }

public class UIInput : MonoBehaviour { public string value = ""; }

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

// Runs while enabled: after delay, samples from -> to over duration (unscaled time, as NGUI's default), then
// disables itself and sends callWhenFinished (no argument) to eventReceiver.
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    float elapsed;

    protected abstract void Sample(float factor);

    void Update()
    {
        elapsed += Time.unscaledDeltaTime;
        if (elapsed < delay) return;
        float f = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
        Sample(f);
        if (f < 1f) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
    }

    public void PlayForward() { enabled = true; }
    public void ResetToBeginning() { elapsed = 0f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get => transform.localPosition; set => transform.localPosition = value; }
    protected override void Sample(float f) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get => transform.localScale; set => transform.localScale = value; }
    protected override void Sample(float f) { value = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float own = 1f;
    public float value
    {
        get { var w = GetComponent<UIWidget>(); if (w != null) return w.alpha; var p = GetComponent<UIPanel>(); return p != null ? p.alpha : own; }
        set { var w = GetComponent<UIWidget>(); var p = GetComponent<UIPanel>(); if (w != null) w.alpha = value; else if (p != null) p.alpha = value; else own = value; }
    }
    protected override void Sample(float f) { value = from * (1f - f) + to * f; }
}

// A button's click wiring as set in the inspector: OnClick (sent by NGUI's UICamera to the clicked object) sends
// functionName, with the button as argument, to target (the button itself when unset).
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;
    void OnClick() { if (!string.IsNullOrEmpty(functionName)) (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); }
}
