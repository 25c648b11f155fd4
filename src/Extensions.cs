/*
 * Coroutine and tween helpers: a quarter-second rotation to match a target, completing a tween
 * that is running, and rounding to a set number of decimals.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public static class Extensions
{
	public static IEnumerator RotateToObject(Transform target, Transform rotated)
	{
		yield return rotated.DORotateQuaternion(target.rotation, 0.25f).WaitForCompletion();
	}

	public static void CompleteIfPlaying(this Tween tween)
	{
		// Null, killed or paused tweens are left alone.
		if (tween != null && tween.IsActive() && tween.IsPlaying())
			tween.Complete();
	}

	public static class Format
	{
		/// <summary>
		/// Rounds to border decimal places, so 2.346 with border 2 gives 2.35.
		/// </summary>
		public static float LongToFloat(double value, int border) => (float)Math.Round(value, border);
	}
}
