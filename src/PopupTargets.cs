/*
 * Runs the pre-level popup: it shows the stars earned, the level targets and the booster choices.
 * When it is hidden, it either starts the game scene with the chosen boosters or goes back to the
 * start scene. OnClick records in _isPlay whether Play was pressed, and Close reads that flag to
 * pick the scene. Boosters are taken from the inventory only on the Play path, inside SetBonuses.
 */
using System;
using AppFlow.Utils;
using UnityEngine;

public class PopupTargets : PopupRecord
{
    private UIToggle[] _stars;
    private PartTargetShow[] _targets;
    private PartBonus[] _bonuses;
    /// <summary>
    /// Cleared on every Show and set only by the Play button, so closing any other way leads back
    /// to the start scene.
    /// </summary>
    private bool _isPlay;

    protected override void Init()
    {
        base.Init();

        _stars = Body.transform.FindChild("Body").FindChild("Background").GetComponentsInChildren<UIToggle>();
        
        // One target part for each TargetType value less one, and four booster parts; both arrays
        // are then read back from the body.
        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);
        CreateGroup<PartBonus>(4);

        _targets = Body.GetComponentsInChildren<PartTargetShow>();
        _bonuses = Body.GetComponentsInChildren<PartBonus>();
    }

    public override void Show()
    {
        base.Show();
        _isPlay = false;
        var levelInfo = GameDbController.Instance.GetLevelInfo(GameplaySettings.Level);

        foreach (var toggle in _stars){
            // Star toggles are named by zero-based index, so a level with 2 stars turns on toggles
            // 0 and 1; a level with no stored info has none.
            toggle.value = levelInfo != null && int.Parse(toggle.name) < levelInfo.StarsCount;
        }
    
        LevelDataLoader.SetupLevelModel(GameplaySettings.Level);

        foreach (var target in _targets){
            target.Show();
        }

        foreach (var bonus in _bonuses){
            // Bonus parts are named by number, and that number picks which booster each one shows.
            bonus.ChangeBonus(int.Parse(bonus.name));
        }

        //Statistic
        Statistic.FirstTimeWindowOpened("PopupTargets");

    }

    protected override void Translate(IEvent @event=null)
    {
        Labels["LevelName"].text = GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level) ? Translator.Translate("targetsPopupBonusName") + " " + GameMapMetaManager.Instance.GetBonusLevelNumber(GameplaySettings.Level) : Translator.Translate("targetsPopupName") + " " + GameplaySettings.Level;
        Labels["Play"].text = Translator.Translate("targetsBtnPlay");
        Labels["TaskLabel"].text = Translator.Translate("targetsTask");
        Labels["BoosterLabel"].text = Translator.Translate("targetsBooster");
        Labels["FBLabel"].text = Translator.Translate("fbBtnConnect");
    }

    /// <summary>
    /// base.Close runs first; the scene is then chosen from _isPlay.
    /// </summary>
    protected override void Close()
    {
        base.Close();
        if (_isPlay){
            LoadGameScene();
        } else {
            LoadStartScene();
        }
    }

    private void LoadGameScene()
    {
        // Boosters are taken from the inventory before the preloader and the game scene load, and
        // the result is stored on the level model.
        AppModel.LevelModel.Bonuses = SetBonuses();
        Manager.ShowWidget<PopupPreloader>();
        
        if (!GameMapMetaManager.Instance.LevelIsBonus(GameplaySettings.Level))
        {
            GameplaySettings.LastPlayedLevel = GameplaySettings.Level;
        }
        
        LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.GameSceneName);

        // Logs every booster toggled on, including one that SetBonuses could not take from the
        // inventory.
        Array.ForEach(_bonuses, delegate(PartBonus bonus){
            if (bonus.IsActive){
                Statistic.BoosterUsed(bonus.Id, GameplaySettings.Level, CandyColorHelper.ActivePolicy.Name);
            }
        });

    }

    private void LoadStartScene()
    {
        // Only leaves for the start scene when the popup was opened over the game scene; anywhere
        // else, closing just hides it.
        if (Application.loadedLevelName == GUIStarter.GameSceneName){
            LoadScenesHelper.LoadSceneWithPreloader(GUIStarter.StartSceneName);
        }
    }

    protected override void OnClick()
    {
        switch(UIButton.current.name){
            case "Play":
                // Set ahead of the hides; Close reads it to load the game scene instead of the
                // start scene.
                _isPlay = true;
                Manager.HideWidget<PopupTargets>();
                Manager.HideWidget<WindowGame>();
                break;

            case "Close":
                Manager.HideWidget<PopupTargets>();
                Manager.HideWidget<WindowGame>();
                break;

            default:
                SocialButtons.OnClick();
                break;

        }
    }

    /// <summary>
    /// Builds the flags for the game scene from the active booster parts. A flag is set only when
    /// its part is active and one item can be taken from the inventory, and each such use logs two
    /// actions. booster1 and booster5 both set BonusResource, and ids not listed here are ignored.
    /// </summary>
    private ActivatedBonuses SetBonuses()
    {
        var bonuses = new ActivatedBonuses();

        foreach (var bonus in _bonuses){
            switch (bonus.Id)
            {
                case "booster1":
                case "booster5":
                    if (bonus.IsActive && GameDbController.Instance.GetFromInventory(bonus.Id, 1)){
                        bonuses.BonusResource = true;
                        ActionsManager.LogAction("booster_used", 1);
                        ActionsManager.LogAction("booster_used_resource", 1);
                    }
                    break;
                case "booster7":
                    if (bonus.IsActive && GameDbController.Instance.GetFromInventory(bonus.Id, 1)){
                        bonuses.Twist = true;
                        ActionsManager.LogAction("booster_used", 1);
                        ActionsManager.LogAction("booster_used_twist", 1);
                    }
                    break;
                case "booster3":
                    if (bonus.IsActive && GameDbController.Instance.GetFromInventory(bonus.Id, 1)){
                        bonuses.Cross = true;
                        ActionsManager.LogAction("booster_used", 1);
                        ActionsManager.LogAction("booster_used_exlosive", 1);
                    }
                    break;
                case "booster4":
                    if (bonus.IsActive && GameDbController.Instance.GetFromInventory(bonus.Id, 1)){
                        bonuses.Jocker = true;
                        ActionsManager.LogAction("booster_used", 1);
                        ActionsManager.LogAction("booster_used_jocker", 1);
                    }
                    break;
            }

        }

        return bonuses;
    }

}
