/*
 * Runs the versus-mode screen: each fixed update drives the default menu navigation with cursor,
 * select and cancel sounds, cancel going to the main menu, and showing the screen focuses the
 * first selectable element and schedules its music and load sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultVersusModeScreen : VersusModeScreen
{
    public AudioClip onLoadSound;
    public AudioClip music;
    public AudioClip selectSound;
    public AudioClip cancelSound;
    public AudioClip moveCursorSound;
    public bool stopPreviousSoundEffectsOnLoad;
    public float delayBeforePlayingMusic = 0.1f;
    public override void DoFixedUpdate()
    {
        base.DoFixedUpdate();
        this.DefaultNavigationSystem(moveCursorSound, selectSound, cancelSound, GoToMainMenu);
    }

    public override void OnShow()
    {
        base.OnShow();

        //Find the first Selectable element and give it the focus
        this.HighlightOption(this.FindFirstSelectable(), null);

        if (this.music != null)
        {
            UFE.DelayLocalAction(() => { UFE.PlayMusic(this.music); }, this.delayBeforePlayingMusic);
        }

        // Stopping happens at once while both clips wait delayBeforePlayingMusic seconds, so this
        // screen's own audio is not cut off.
        if (this.stopPreviousSoundEffectsOnLoad)
        {
            UFE.StopSounds();
        }

        if (this.onLoadSound != null)
        {
            UFE.DelayLocalAction(() => { UFE.PlaySound(this.onLoadSound); }, this.delayBeforePlayingMusic);
        }
    }
}
