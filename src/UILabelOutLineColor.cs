/*
 * Pulses a label's outline colour back and forth between two colours while playing. Awake starts
 * it, Update advances it each frame, and Stop leaves the colour wherever it is at that moment.
 */
using UnityEngine;

public class UILabelOutLineColor : MonoBehaviour
{
    [SerializeField]
    UILabel uiLabel;
    [SerializeField]
    Color from;
    [SerializeField]
    Color to;
    [SerializeField]
    float duration;

    float speed;
    bool from2To;
    float time;

    bool isPlaying;

    void Awake () {
        Play();
    }

    public void Play() {
        if(!isPlaying) {
            isPlaying = true;

            ResetToBeginning();
        }
    }

    public void Stop() {
        if(isPlaying) {
            isPlaying = false;
        }
    }

    void ResetToBeginning() {
        // Each frame the colour moves a fraction deltaTime × 4 / duration of the remaining gap
        // toward the target. With duration 2 at 60 fps that is about 3% per frame, and the target
        // flips every duration seconds.
        speed = ( 1f / duration ) * 4;
        time = Time.time;
        from2To = true;
        uiLabel.effectColor = from;
    }

    public void SetOutLineColor() {
        if(from2To) {
            uiLabel.effectColor = Color.Lerp(uiLabel.effectColor, to, Time.deltaTime * speed);
        } else {
            uiLabel.effectColor = Color.Lerp(uiLabel.effectColor, from, Time.deltaTime * speed);
        }

        if(Time.time - time > duration) {
            from2To = (from2To) ? false : true;
            time = Time.time;
        }
    }

    void Update()
    {
        if(isPlaying) {
            SetOutLineColor();
        }
    }
}
