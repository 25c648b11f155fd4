using Lofelt.NiceVibrations;
using Lofelt.NiceVibrations.HapticPatterns;
using UnityEngine;

public class VibrationController : MonoBehaviour
{
	/// <summary>
	/// Minimum seconds between haptics; for example, a second call 0.03 s after the last one falls
	/// inside the 0.06 s window.
	/// </summary>
	private const float BUFFER_SIZE = 0.06f;

	private static bool _isEnabled;

	/// <summary>
	/// Time of the last haptic, compared against BUFFER_SIZE.
	/// </summary>
	private static float _lastPlayedTime;

	public static bool IsEnabled => false;

	public static void PlayLight()
	{
	}

	public static void PlayMedium()
	{
	}

	public static void Play(PresetType presetType)
	{
	}

	/// <summary>
	/// Flips the haptic setting and saves it so it is remembered.
	/// </summary>
	public static void Toggle()
	{
	}

	private static void LoadCurrentState()
	{
	}

	private static void SaveCurrentState()
	{
	}
}
