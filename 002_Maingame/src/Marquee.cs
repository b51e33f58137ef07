/*
 * Scrolls text across a fixed-width frame by driving a TweenPosition through a small state
 * machine. Setting text updates every label, measures the width, cancels pending Invokes and
 * restarts from INIT. Each nextAnimation call advances one state: slide in; then, if the text is
 * wider than the frame, wait a second and scroll it off to the left, then slide in again. Text
 * that fits stops after sliding in. The IN and OUT steps advance only when something calls
 * nextAnimation after the tween finishes; only the STAY wait schedules its own call.
 */
using UnityEngine;
using System.Collections.Generic;

public class Marquee: MonoBehaviour
{
    private const float FONT_WIDTH = 32f;
    private enum AnimationState{
        INIT,
        IN,
        STAY,
        OUT,
        STOP,
    }

    [SerializeField]
    private float textWidth;

    [SerializeField]
    protected List<UILabel> labels;
    [SerializeField]
    private float framewidth = 600f;

    private AnimationState currentState;


    //==========================================================================
    // Properity
    //==========================================================================
    public string text
    {
        get
        {
            return labels[0].text;
        }
        set
        {
            foreach (UILabel label in labels)
            {
                label.text = value;
            }

            // Printed width plus one font size of slack; 900 printed units at size 32 give 932.
            textWidth = labels[0].printedSize.x + labels[0].defaultFontSize;
            // Drops a pending STAY-to-OUT call so the restarted cycle is not advanced early.
            CancelInvoke();

            currentState = AnimationState.INIT;
            nextAnimation();
        }
    }
    

    //==========================================================================
    // Mono Messages
    //==========================================================================
    /// -----------------------------------------------------------
    private void Awake()
    {
        textWidth = labels[0].printedSize.x + labels[0].defaultFontSize;
    }

    //==========================================================================
    // Public Methods
    //==========================================================================
    public void nextAnimation()
    {
        var tween = gameObject.GetComponent<TweenPosition>();

        switch (currentState)
        {
            // Calls are ignored until new text restarts the cycle.
            case AnimationState.STOP:
                break;
            case AnimationState.INIT:
            case AnimationState.OUT:
                //init tweener
                tween.ResetToBeginning();
                tween.from = new Vector3(framewidth, 0, 0);
                tween.to = new Vector3(0, 0, 0);
                tween.duration = 0.3f;
                tween.method = UITweener.Method.EaseIn;

                currentState = AnimationState.IN;
                tween.PlayForward();
                break;

            case AnimationState.IN:
                // Text that fits in the frame stays in place after sliding in and never scrolls.
                if (textWidth > framewidth)
                {
                    currentState = AnimationState.STAY;
                    Invoke("nextAnimation", 1.0f);
                }
                else
                {
                    currentState = AnimationState.STOP;
                }
                break;

            case AnimationState.STAY:
                currentState = AnimationState.OUT;

                //init for outState. 
                tween.ResetToBeginning();
                tween.from = new Vector3(0, 0, 0);
                // Moving left by the full text width takes the text completely out of the frame.
                tween.to = new Vector3(-textWidth, 0, 0);
                // Speed is a constant 60 units per second, so a width of 932 takes about 15.5
                // seconds.
                tween.duration = textWidth / 60.0f;
                tween.method = UITweener.Method.Linear;

                tween.PlayForward();
                break;

            default:
                break;
        }
    }
}
