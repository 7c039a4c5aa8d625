// Stand-in for the NGUI UI kit: labels, sprites, grid, buttons, event delegates, tweens and helpers.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;

    /// <summary>
    /// Does nothing; NGUI sizes the widget to its sprite's pixels.
    /// </summary>
    public void MakePixelPerfect()
    {
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 60f;

    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Puts all children, inactive too, in one column cellHeight apart; NGUI's grid also
            // follows arrangement and hideInactive.
            transform.GetChild(i).localPosition = new Vector3(0f, -i * cellHeight, 0f);
        }
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    private void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target != null)
        {
            Engine.Call(target, methodName);
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (var d in list)
        {
            d.Execute();
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    private float _factor;
    private bool _forward = true;

    protected abstract void Sample(float factor);

    public void ResetToBeginning()
    {
        _factor = _forward ? 0f : 1f;
        Sample(_factor);
    }

    public void PlayForward()
    {
        _forward = true;
        enabled = true;
    }

    public void Toggle()
    {
        _forward = _factor > 0f ? !_forward : true;
        enabled = true;
    }

    protected void Update()
    {
        _factor = Mathf.Clamp01(_factor + (_forward ? 1f : -1f) * Time.deltaTime / duration);
        Sample(_factor);
        if (_factor == (_forward ? 1f : 0f))
        {
            enabled = false;
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    /// <summary>
    /// Alpha is only stored; NGUI's TweenAlpha puts it on the widget.
    /// </summary>
    public float Alpha = 1f;

    public float value
    {
        get { return Alpha; }
        set { Alpha = value; }
    }

    protected override void Sample(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        var tween = go.GetComponent<TweenAlpha>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenAlpha>();
        }
        tween.from = tween.value;
        tween.to = alpha;
        tween.duration = duration;
        tween.PlayForward();
        tween.ResetToBeginning();
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void Sample(float factor)
    {
        value = Vector3.Lerp(from, to, factor);
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate<GameObject>(prefab);
        go.name = prefab.name;
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static void Destroy(Object obj)
    {
        // Any other object fails this cast, where NGUI destroys it as it is.
        var go = obj is Transform ? ((Transform)obj).gameObject : (GameObject)obj;
        go.transform.parent = null;
        Object.Destroy(go);
    }
}
