/*
 * Records from the first microphone and then plays the recording back at raised pitch while the
 * character talks. It works with the Character, UIButtonHandler and AudioManager singletons.
 * StartRecording stops background sound, StopRecording trims the clip and schedules PlaySound, and
 * PlaySound schedules StopPlayingNaturally, which restores pitch and sound. The isRecording and
 * isPlaying flags keep a new recording from starting during either phase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class VoiceRecording : MonoBehaviour
{
	public static VoiceRecording instance;
	private AudioClip voiceAudioClip;
	private AudioSource voiceAudioSource;
	public bool isRecording;
	public bool isPlaying;
	/// <summary>
	/// Seconds left before an automatic stop; Update counts it down every frame, so only its value
	/// while recording matters.
	/// </summary>
	private float maxRecordingTime = 30f;

	private void Start()
	{
		VoiceRecording.instance = this;
	}

	private void Update()
	{
		this.maxRecordingTime -= Time.deltaTime;
		// When the countdown runs out mid-recording, it stops and clears the handler's microphone
		// flag.
		if (this.maxRecordingTime <= 0f && this.isRecording)
		{
			this.StopRecording();
			UIButtonHandler.instance.isMicrophoneEnabled = false;
		}
	}

	public void StartRecording()
	{
		// A recording starts only when animator layer 0 is in the idle state and nothing is
		// recording or playing.
		if (Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.IDLE) && !this.isPlaying && !this.isRecording)
		{
			this.maxRecordingTime = 30f;
			Character.instance.PlayAnimation(Constants.LISTEN);
			this.voiceAudioSource = base.GetComponent<AudioSource>();
			// Loops a 31 second buffer at 44100 Hz on the first microphone, one second longer than
			// the 30 second timeout, so the write position has not wrapped when the timeout stops it.
			this.voiceAudioClip = Microphone.Start(Microphone.devices[0], true, 31, 44100);
			this.isRecording = true;
			UIButtonHandler.instance.microphoneButton.image.sprite = UIButtonHandler.instance.spriteMicrophoneEnabled;
			AudioManager.instance.StopSound();
		}
	}

	public void StopRecording()
	{
		if (this.isRecording)
		{
			this.isRecording = false;
			// The position is taken before Microphone.End so it still shows how far the recording
			// got.
			int position = Microphone.GetPosition(Microphone.devices[0]);
			Microphone.End(Microphone.devices[0]);
			float[] samples = new float[this.voiceAudioClip.samples * this.voiceAudioClip.channels];
			this.voiceAudioClip.GetData(samples, 0);
			// At least one sample, so a stop at position 0 still makes a clip.
			float[] recordedSamples = new float[Math.Max(position, 1)];
			Array.Copy(samples, recordedSamples, recordedSamples.Length - 1);
			// Builds a mono 44100 Hz clip from the trimmed samples, so a position of 44100 yields
			// about one second of audio.
			this.voiceAudioClip = AudioClip.Create("playRecordClip", recordedSamples.Length, 1, 44100, false);
			this.voiceAudioClip.SetData(recordedSamples, 0);
			this.voiceAudioSource.clip = this.voiceAudioClip;
			// Playback starts half a second later through a named Invoke, which AbortAll can
			// cancel.
			base.Invoke("PlaySound", 0.5f);
			UIButtonHandler.instance.microphoneButton.image.sprite = UIButtonHandler.instance.spriteMicrophoneDisabled;
		}
	}

	public void PlaySound()
	{
		Character.instance.PlayAnimation(Constants.TALK);
		this.voiceAudioSource.Stop();
		this.voiceAudioSource.pitch = 1.4f;
		this.voiceAudioSource.Play();
		this.isPlaying = true;
		// At pitch 1.4 a clip lasts 1/1.4, roughly 0.71 of its length; the stop fires 0.05
		// seconds after that.
		base.Invoke("StopPlayingNaturally", this.voiceAudioClip.length / 1.4f + 0.05f);
	}

	/// <summary>
	/// Unlike StopPlaying, this also returns the character to the idle animation.
	/// </summary>
	private void StopPlayingNaturally()
	{
		if (base.IsInvoking("StopPlayingNaturally"))
		{
			base.CancelInvoke("StopPlayingNaturally");
		}
		if (this.isPlaying)
		{
			Character.instance.PlayAnimation(Constants.IDLE);
			this.voiceAudioSource.Stop();
			this.voiceAudioSource.pitch = 1f;
			this.isPlaying = false;
			AudioManager.instance.PlaySound();
		}
	}

	public void StopPlaying()
	{
		if (base.IsInvoking("StopPlayingNaturally"))
		{
			base.CancelInvoke("StopPlayingNaturally");
		}
		if (this.isPlaying)
		{
			this.voiceAudioSource.Stop();
			this.voiceAudioSource.pitch = 1f;
			this.isPlaying = false;
			AudioManager.instance.PlaySound();
		}
	}

	/// <summary>
	/// StopRecording schedules PlaySound, so the cancel must come after it or an aborted recording
	/// would still play back.
	/// </summary>
	public void AbortAll()
	{
		if (this.isRecording)
		{
			this.StopRecording();
		}
		if (this.isPlaying)
		{
			this.StopPlaying();
		}
		if (base.IsInvoking("PlaySound"))
		{
			base.CancelInvoke("PlaySound");
		}
		UIButtonHandler.instance.isMicrophoneEnabled = false;
	}
}
