/*
 * A button that, while enabled, pulses its scale between normal size and a DownScale-reduced size
 * in an endless loop. Hovering over it or pressing it stops the pulse. Releasing it, or hovering
 * out while not pressed, starts the pulse again.
 */
using Holoville.HOTween;
using UnityEngine;

public class PulseButton : BaseButton {

    //~ Constants -------------------------------------------------------------
    private const float PulseDuration = 0.5f;

    //~ Private ---------------------------------------------------------------
    private Sequence sequence;

    private Vector3 scaleSmall;

    //~ BaseButton Implementation ---------------------------------------------

    protected override void Start() {
        base.Start();
        this.uiItem.OnUp += OnUp;
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        // Kills the running tween so it no longer drives this transform after destruction.
        this.StopPulse();

        if (this.uiItem == null) return;
        this.uiItem.OnUp -= OnUp;
    }

    public override void RefreshScale() {
        base.RefreshScale();

        // The shrunk target is normalScale times DownScale on x and y, with z fixed at 1. For
        // example, a normal scale of 2 and a DownScale of 0.9 give 1.8.
        scaleSmall = new Vector3(this.normalScale.x * this.DownScale, this.normalScale.y * this.DownScale, 1.0f);
    }

    public void PlayPulse() {
        if (isEnabled) {

            StopPulse();

            // Stopping the old sequence and snapping back to normal scale first makes every pulse
            // start from full size rather than mid-shrink.
            this.transform.localScale = this.normalScale;

            // Loops(-1) repeats forever: the button shrinks for 0.5 s, then grows back for 0.5 s.
            sequence = new Sequence(new SequenceParms().Loops(-1));
            sequence.Append(HOTween.To(this.transform, PulseDuration, new TweenParms().Prop("localScale", scaleSmall).AutoKill(true)));
            sequence.Append(HOTween.To(this.transform, PulseDuration, new TweenParms().Prop("localScale", normalScale).AutoKill(true)));
            sequence.Play();
        }
    }

    public void StopPulse() {
        if (sequence != null) HOTween.Kill(sequence);
    }

    protected override void OnHoverOut() {
        base.OnHoverOut();
        if (this.Enabled && !this.uiItem.IsPressed) {
            PlayPulse();
        }
    }

    protected override void OnHoverOver() {
        base.OnHoverOver();
        if (this.Enabled && !this.uiItem.IsPressed) {
            this.StopPulse();
        }
    }

    protected override void OnDown() {
        base.OnDown();
        if (this.Enabled) {
            this.StopPulse();
        }
    }

    private void OnUp() {
        if (this.Enabled) {
            PlayPulse();
        }
    }
}
