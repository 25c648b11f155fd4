/*
 * Shows a money helper's load: the backpack blend shape tweens to the fill fraction, and the
 * marker shows the collected sum and progress. Init stores the helper, readies the marker, draws
 * the current state, then redraws on each CollectedAmountChanged.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

public class MoneyHelperCollectPresenter : MonoBehaviour
{
	[SerializeField]
	private SkinnedMeshRenderer _bagpack;
	[SerializeField]
	private AnimationSettings _bagpackTweenSettings;
	[SerializeField]
	private WorldMarkerWithProgress _marker;

	private IMoneyHelper _moneyHelper;
	private Tweener _bagpackTweener;

	public void Init(IMoneyHelper moneyHelper, Player player)
	{
		_moneyHelper = moneyHelper;
		_marker.Init(player);
		UpdateInfo();
		_moneyHelper.CollectedAmountChanged += UpdateInfo;
	}

	public void UpdateInfo()
	{
		UpdateBagpack();
		UpdateMarker();
	}

	private void UpdateBagpack()
	{
		// Finishing a running tween first lets the new one start from the weight the last one
		// aimed at.
		_bagpackTweener.CompleteIfPlaying();

		var weight = _bagpack.GetBlendShapeWeight(0);
		// Animates blend shape 0 from its current weight to the helper's fill (0 to 100), so the
		// backpack grows or shrinks smoothly.
		_bagpackTweener = DOTween.To(() => weight, (float x) => { weight = x; _bagpack.SetBlendShapeWeight(0, weight); }, _moneyHelper.CollectProgress * 100f, _bagpackTweenSettings.Duration)
			.SetEase(_bagpackTweenSettings.EaseType);
	}

	private void UpdateMarker()
	{
		_marker.PrintCounter(_moneyHelper.CollectedMoney);
		_marker.SetProgress(_moneyHelper.CollectProgress, _bagpackTweenSettings.Duration);
	}
}
