/*
 * A self-closing popup that states the level task: the move or time limit, a list of targets and a
 * localized message chosen by game mode. FindForm picks the word form for the limit's number so
 * that the measure label agrees with it.
 */
using UnityEngine;

public class PopupTask : PopupSelfClosing {

    private enum wordForm { Form_1, Form_2_4, Form_5_0 }

    private PartTargetShow[] _targets;
    private wordForm _form;


    protected override void Init () {
        base.Init();

        CreateGroup<PartTargetShow>(System.Enum.GetValues(typeof(TargetType)).Length - 1);
        _targets = Body.GetComponentsInChildren<PartTargetShow>();
    }

    public override void Show()
    {
        base.Show();

        Labels["AmountLabel"].text = (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? AppModel.LevelModel.Metadata.TimeLimit:AppModel.LevelModel.Metadata.MoveLimit).ToString();

        foreach (var target in _targets)
        {
            target.Show();
        }

        //Statistic
        Statistic.FirstTimeWindowOpened("PopupTask");
    }


    protected override void Translate(IEvent @event=null)
    {
        // The same number that Show writes to AmountLabel decides the grammatical form.
        _form = FindForm((AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? AppModel.LevelModel.Metadata.TimeLimit : AppModel.LevelModel.Metadata.MoveLimit).ToString());
        // Message keys are numbered from 1 by game mode, so mode value 0 reads taskMessage1.
        var msg = Translator.Translate("taskMessage" + ((int)AppModel.LevelModel.Metadata.GameMode + 1));

        if (AppModel.LevelModel.Metadata.GameMode == GameMode.LightUp)
        {
            // Only the first LightUp item chooses the item word; any other id leaves the
            // placeholder as it is.
            switch (AppModel.LevelModel.Metadata.LightUpItems[0].Id)
            {
                case 2:
                case 3:
                    msg = msg.Replace("{item}", Translator.Translate("taskJelly"));
                    break;
                case 7:
                    msg = msg.Replace("{item}", Translator.Translate("taskBubble"));
                    break;
                case 5:
                    msg = msg.Replace("{item}", Translator.Translate("taskIce"));
                    break;
                case 13:
                    msg = msg.Replace("{item}", Translator.Translate("taskPopcorn"));
                    break;
            }
        }

        Labels["PopupName"].text = Translator.Translate("taskPopupName");
        Labels["Message"].text = msg;
        // The enum name is appended, giving keys such as taskMeasureMoveForm_1.
        Labels["MeasureLabel"].text = Translator.Translate("taskMeasure" + (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "Time" : "Move") + _form);
    }

    protected override void Close()
    {

        TutorManager.LockButton(true);
        TutorManager.Instance.Show(null);
        base.Close();

    }


    /// <summary>
    /// Reads the last two digits: 11 to 14 take Form_5_0, and otherwise the last digit decides. For
    /// example, 21 gives 1 and Form_1, 3 gives Form_2_4, 105 gives 05, then 5 and Form_5_0, and 112
    /// gives 12 and Form_5_0.
    /// </summary>
    private wordForm FindForm(string amount)
    {
        var lastPart = amount.Length > 2 ? amount.Substring(amount.Length - 2) : amount;
        var lastNumber = int.Parse(lastPart);

        if (lastNumber > 10 && lastNumber < 15){
            return wordForm.Form_5_0;
        }

        if (amount.Length > 1){
            lastNumber %= 10;
        }

        if (lastNumber == 1) return wordForm.Form_1;
        if(lastNumber > 1 && lastNumber < 5) return wordForm.Form_2_4;

        return wordForm.Form_5_0;

    }

}
