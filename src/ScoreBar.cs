/*
 * Drives the in-level score slider, the score label and the star toggles from AddScoresEvent,
 * easing the shown values toward the real score each frame.
 */
using UnityEngine;

public class ScoreBar : MonoBehaviour
{
	[SerializeField] private UISlider _slider;
	[SerializeField] private UILabel _label;
	[SerializeField] private UIToggle[] _stars;
	
	private int[] _scoreTargets;
	private int _scores;
	private float _targetScores;
	private float _tempScore;
	private float _currentScores;
	private float _scoresMax;
	
	private const float PositionStart = 0.05f;
	private const float PositionLength = 0.9f;

	private void Start()
	{
		_scoreTargets = AppModel.LevelModel.Metadata.ScoreTargets; 
		// The third score target sets the bar's full length, so at least three targets are needed.
		// Star i sits at 0.05 + 0.9 × target / max, so targets 1000, 2000 and 4000 place the stars
		// at 0.275, 0.5 and 0.95.
		_scoresMax = _scoreTargets[2];
		EventsBus.AddEventListener(typeof(AddScoresEvent), AddScores);
		_slider.value = 0;
		for (var i = 0; i < _stars.Length; i++)
		{
			_stars[i].GetComponent<UIAnchor>().relativeOffset.x = PositionStart + PositionLength *(_scoreTargets[i] / _scoresMax);
		}
	}

	private void Update()
	{
		// Each frame closes a quarter of the remaining gap, so the bar and the label glide toward
		// the score instead of jumping.
		_currentScores += (_targetScores - _currentScores) * 0.25f;
		_tempScore += (_scores - _tempScore) * 0.25f;
		_slider.value = _currentScores;
		_label.text = ScoreFormatting.Formatting((int) Mathf.Round(_tempScore));

		// Stars update only once the bar is within 0.01 of its target, so they light after the bar
		// has nearly caught up.
		if (_targetScores - _currentScores > 0.01f)
			return;
		for (var i = 0; i < _scoreTargets.Length; i++)
		{
			_stars[i].value = _scores >= _scoreTargets[i];
		}
	}
	
	private void OnDestroy()
	{
		EventsBus.RemoveEventListener(AddScores);
	}

	private void AddScores(IEvent @event)
	{
		_scores += ((AddScoresEvent) @event).Scores;
		_targetScores = _scores / _scoresMax;
	}
}
