/*
 * Runs the level win popup. Show resets the score and stars, logs the finish and adds a life. Open
 * then hooks Result to the manager's update event, which counts the score up and lights stars as
 * their targets are passed. OnClick records in _isClose or _isReplay which button led to the hide,
 * and Close uses those flags to load the start scene, reopen PopupTargets, or try the rating
 * prompt first. Result is removed from the update event in Close, in Destroy and once the count-up
 * ends.
 */
using AppFlow;
using UnityEngine;

public class PopupWin : PopupRecord
{
    /// <summary>
    /// Seconds the score count-up takes, measured in unscaled frame time.
    /// </summary>
    private const float ScoreTime = 3f;

    private UIToggle[] _stars;
    private int _score;
    private float _tempScore, _scoreStep;
    private bool _nextAvailable;
    private bool _nextEnabled;
    private ScoreAnimation _scoreAnimation;
    private GameObject _nextIcon;
    private bool _isClose;
    private bool _isReplay;

    private RatingABTest _rating;

    protected override void Init()
    {
        base.Init();
        _rating = new RatingABTest();
        _stars = Body.transform.FindChild("Body").FindChild("Background").GetComponentsInChildren<UIToggle>();
        _scoreAnimation = Body.GetComponentInChildren<ScoreAnimation>();
        _nextIcon = Buttons["Next"].transform.FindChild("BtnBody").FindChild("NextIcon").gameObject;
    }

    public override void Show()
    {
        // Next advances a level only when this is not a bonus level, the next level has stored
        // info and this is not the last level; otherwise it acts as the menu button.
        _nextEnabled = !GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) && GameDbController.Instance.GetLevelInfo(GameplaySettings.Level + 1) != null && GameplaySettings.Level != GameMapMetaManager.Instance.LastLevel;
        base.Show();

        PlayerLifes.Lifes += 1;

        _isReplay = _isClose = false;

        // Stops a second Next click from advancing the level twice before the popup hides.
        _nextAvailable = true;
        _nextIcon.SetActive(_nextEnabled);


        // A total of 9000 gives 3000 points per second, so the count reaches the total in about
        // three seconds at any frame rate.
        _scoreStep = GameplaySettings.TotalScore / ScoreTime;
        _tempScore = 0;
        Labels["Score"].text = "0";

        foreach (var star in _stars){
            star.value = false;
        }

        //Statistic
        var info = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);
        // A level with no stored info counts as having no losses.
        var looses = info == null ? 0 : info.LooseCount;

        Statistic.LevelFinished(GameplaySettings.Level, Mathf.RoundToInt(Time.time - AppModel.LevelModel.StartLevelTime), GameplaySettings.CurrentLevelResult.CandyMoves, looses, GameplaySettings.TotalScore, GameplaySettings.Stars, CandyColorHelper.ActivePolicy.Name);
        Statistic.FirstTimeWindowOpened("PopupWin");
       
    }

    protected override void Open()
    {
        base.Open();
        //Sounds WinFinish effect
        GUISoundManager.PlayFinishLevelEffect();
        GUISoundManager.PlayscorecardEffect();

        Manager.OnUpdateEvent += Result;
        _scoreAnimation.Play();
    }

    protected override void Translate(IEvent @event=null)
    {
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) ? Translator.Translate("winPopupBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level) : Translator.Translate("winPopupName") + " " + GameplaySettings.Level;
        Labels["ScoreLabel"].text = Translator.Translate("winScore");
        Labels["MenuLabel"].text= _nextEnabled ? string.Empty : Translator.Translate("winBtnMenu");
        Labels["FBLabel"].text = Translator.Translate("fbBtnConnect");
    }

    protected override void Close()
    {
        Manager.OnUpdateEvent -= Result;
        base.Close();

        if (_isClose){
            LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
            return;
        }

        if (_isReplay){
            Manager.ShowWidget<PopupTargets>();
            return;
        }


        // Reached after Next or any other hide; PopupTargets opens only when the rating prompt is
        // not shown.
        if (!_rating.Show())
        {
            Manager.ShowWidget<PopupTargets>();
        }
    }

    protected override void OnClick()
    {
        switch(UIButton.current.name){
            case "Close":
                _isClose = true;
                Manager.HideWidget<PopupWin>();
                Manager.HideWidget<WindowGame>();
                break;

            case "Replay":
                _isReplay = true;
                ActionsManager.LogAction("level_restarted", 1);
                Manager.HideWidget<PopupWin>();
                break;

            case "Next":

                if (!_nextEnabled){
                    _isClose = true;
                    Manager.HideWidget<PopupWin>();
                    Manager.HideWidget<WindowGame>();
                } else {
                    if (!_nextAvailable){
                        return;
                    }
                    // The level changes before the hide, so the PopupTargets opened from Close
                    // shows the next level.
                    GameplaySettings.Level++;
                    Manager.HideWidget<PopupWin>();
                    _nextAvailable = false;
 
                }

                break;

            default:
                SocialButtons.OnClick();
                break;
        }
    }

    public override void Destroy()
    {
        Manager.OnUpdateEvent -= Result;
        base.Destroy();
    }
    
    /// <summary>
    /// Each frame adds one step scaled by frame time; once the total is reached, the exact total is
    /// shown and the handler removes itself. Each star is named by its index into ScoreTargets, and
    /// it turns on, with a sound, on the first frame the count reaches that target.
    /// </summary>
    private void Result()
    {
        if (_tempScore < GameplaySettings.TotalScore){
            _tempScore += _scoreStep*Time.unscaledDeltaTime;
        } else {
            Labels["Score"].text = ScoreFormatting.Formatting(GameplaySettings.TotalScore);
            Manager.OnUpdateEvent -= Result;
            return;
        }

        foreach (var star in _stars){
            var id = int.Parse(star.name);
            if (_tempScore < AppModel.LevelModel.Metadata.ScoreTargets[id] || star.value) continue;
            star.value = true;
            //Sounds WinComplementStars effect //event Popup star animation
            GUISoundManager.PlayStarsScoreEffect();

        }

        Labels["Score"].text = ScoreFormatting.Formatting((int)_tempScore);

     }

}
