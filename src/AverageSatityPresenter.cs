/*
 * Shows the counter's satiety as a percentage every frame.
 */
using Zenject;

public class AverageSatityPresenter : TextCounter
{
	[Inject]
	private AverageSatietyCounter _satietyCounter;

	private void Update()
	{
		PrintCounter(_satietyCounter.Satiety * 100f, "%", "", true, 0);
	}

}
