/*
 * Plays an MP4 from streaming assets and drives a seek slider. The slider follows playback,
 * appears while the mouse is held, hides three seconds after the last press, and Seek moves
 * playback only when called during a press.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoLoaderForDesktop : MonoBehaviour
{
	public string videoNameInStreaming;
	public VideoPlayer videoPlayer;
	public Slider slider;
	public float length;
	DateTime lastTap;
	DateTime lastSeek;

	public void Start()
	{
		lastTap = DateTime.Now;
		LoadToTargetVideoPlayer();
	}

	public void LoadToTargetVideoPlayer()
	{
		videoPlayer.url = Application.streamingAssetsPath + "/" + videoNameInStreaming + ".mp4";
		videoPlayer.Play();
	}

	public void Update()
	{
		// Playback updates the slider only when no press is happening and half a second has passed
		// since the last seek, so the handle does not jump back while dragging.
		if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0) && !Input.GetMouseButtonDown(0) && videoPlayer.isPlaying && !string.IsNullOrEmpty(videoPlayer.url) && DateTime.Now - lastSeek > TimeSpan.FromSeconds(0.5))
		{
			// length turns playback time into a fraction; e.g. 30 of 120 gives 0.25.
			slider.value = (float)(videoPlayer.time / length);
		}

		if (Input.GetMouseButton(0))
		{
			lastTap = DateTime.Now;
			slider.gameObject.SetActive(true);
		}

		if ((DateTime.Now - lastTap) > TimeSpan.FromSeconds(3))
			slider.gameObject.SetActive(false);
	}

	public void Seek(float percent)
	{
		if (Input.GetMouseButton(0))
		{
			lastSeek = DateTime.Now;
			videoPlayer.time = length * percent;
		}
	}
}
