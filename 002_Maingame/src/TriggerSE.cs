/*
 * Plays a sound effect through AudioManager at the chosen trigger: on Start, on click, on press or
 * on release, with the set volume and loop flag. When destroyed, it calls StopLoopSE if an object
 * named AudioManager still exists.
 */
using UnityEngine;

[AddComponentMenu("TORRENIA/Trigger SE")]
public class TriggerSE : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
        OnRelease,
        OnStart,
    }

    [SerializeField] private Trigger trigger;
    [SerializeField] private DefsSound.SE SE;
    [SerializeField] private bool Loop = false;
    private bool mIsOver = false;
    [SerializeField] private float volume = 1f;

    private void Start()
    {
        if (trigger == Trigger.OnStart)
        {
            Play();
        }
    }
    private void OnClick()
    {
        if (trigger == Trigger.OnClick)
        {
            Play();
        }
    }

    public DefsSound.SE se
    {
        set { this.SE = value; }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            // For the OnPress trigger, an event with the same state as the last one is ignored, so
            // repeated press events play the sound only once until a release.
            if (mIsOver == isPressed) return;
            mIsOver = isPressed;
        }

        if (isPressed && trigger == Trigger.OnPress)
        {
            Play();
        }
        else if (!isPressed && trigger == Trigger.OnRelease)
        {
            Play();
        }
    }

    void Play()
    {
        AudioManager.Instance.PlaySE(SE, volume, Loop);
    }

    void OnDestroy()
    {
        if (GameObject.Find("AudioManager") != null)
        {
            AudioManager.Instance.StopLoopSE();
        }
    }
}
