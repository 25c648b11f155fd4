/*
 * Plays haptic presets through static methods. Playback is gated by an enabled flag stored in
 * PlayerPrefs, which defaults to on, and by a 0.06-second cooldown that drops requests arriving
 * too soon after the last one played.
 */
using Lofelt.NiceVibrations;
using static Lofelt.NiceVibrations.HapticPatterns;
using UnityEngine;

public class VibrationController : MonoBehaviour
{
	private const float BUFFER_SIZE = 0.06f;

	private const string ENABLED_KEY = "vibration_enabled";

	private static bool _isEnabled;

	private static float _lastPlayedTime;

	public static bool IsEnabled => _isEnabled;

	private void Awake()
	{
		// Starting at minus the buffer lets a play at time 0 pass the cooldown check.
		_lastPlayedTime = -BUFFER_SIZE;
		LoadCurrentState();
	}

	public static void PlayLight()
	{
		Play(PresetType.LightImpact);
	}

	public static void PlayMedium()
	{
		Play(PresetType.MediumImpact);
	}

	public static void Play(PresetType presetType)
	{
		if (_isEnabled == false || Time.time - _lastPlayedTime < BUFFER_SIZE)
			return;

		PlayPreset(presetType);
		_lastPlayedTime = Time.time;
	}

	public static void Toggle()
	{
		_isEnabled = !_isEnabled;
		SaveCurrentState();
	}

	private static void LoadCurrentState()
	{
		_isEnabled = PlayerPrefs.GetInt(ENABLED_KEY, 1) == 1;
	}

	private static void SaveCurrentState()
	{
		PlayerPrefs.SetInt(ENABLED_KEY, _isEnabled ? 1 : 0);
	}
}
