// Stand-in for the EasyTween UI animation asset: opening shows the object and closing hides it, at
// once; no tween is drawn. Not the asset.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    public bool unscaledTime;
    public float duration = 1f;

    /// <summary>Opens a closed object and closes an open one.</summary>
    public void OpenCloseObjectAnimation()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void SetUnscaledTimeAnimation(bool unscaled)
    {
        unscaledTime = unscaled;
    }

    public void SetAnimatioDuration(float duration)
    {
        this.duration = duration;
    }
}
