/*
 * Groups one demo sound's clip and Audio value with its play, pause, stop and volume controls.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using EazyTools.SoundManager;

[Serializable]
public struct EazySoundDemoAudioControls
{
    public AudioClip audioclip;
    public Audio audio;
    public Button playButton;
    public Button pauseButton;
    public Button stopButton;
    public Slider volumeSlider;
    public Text pausedStatusTxt;
}
