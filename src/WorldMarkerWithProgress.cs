/*
 * Adds a progress bar to the marker, animating each new value from the previously set one,
 * starting from zero.
 */
using UnityEngine;

public class WorldMarkerWithProgress : WorldMarker
{
	[SerializeField]
	private ProgressBarView _progressBarView;

	private float _lastProgress;

	public void SetProgress(float to, float duration)
	{
		_progressBarView.PrintProgress(_lastProgress, to, duration);
		_lastProgress = to;
	}
}
