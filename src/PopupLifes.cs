/*
 * Offers to refill the player's missing lives, either by paying in-game money or, when logged into
 * the social network, by asking friends through a request popup. Show fills the price and amount
 * from the gap between maximum and current lives, starts the social buttons and subscribes to
 * their authorization event; Hide and Destroy undo both. Each authorization result re-runs one
 * layout step that swaps between the request button and the social login group.
 */
using UnityEngine;

public class PopupLifes : BasePopup 
{

    private UIGrid _grid;
    private GameObject _socialBtns;
    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();

        _grid = Body.GetComponentInChildren<UIGrid>();
        // The social buttons share the FB button's parent, so toggling that parent shows or hides
        // them all together.
        _socialBtns = Buttons["FB"].transform.parent.gameObject;
    }
    
    public override void Show()
    {
        base.Show();
        // The count is the number of lives missing; e.g. LifesMax 5 and Lifes 2 price and show 3.
        Labels["Price"].text = MoneyService.GetPrice("life", PlayerLifes.LifesMax - PlayerLifes.Lifes).ToString();
        Labels["Amount"].text = "x" + (PlayerLifes.LifesMax - PlayerLifes.Lifes);

        SocialButtons.Start(Buttons);
        SocialButtons.AuthorizationCompleted += AuthorizationCompleted;

        // Called directly so the layout matches the current login state before any authorization
        // event arrives.
        AuthorizationCompleted(true);
    }
    
    private void AuthorizationCompleted(bool isCorrect)
    {
        Buttons["Request"].gameObject.SetActive(SocialNetwork.Get.IsLoggedIn);
        _socialBtns.SetActive(! SocialNetwork.Get.IsLoggedIn);

        if (SocialNetwork.Get.IsLoggedIn)
        {
            Buttons["Request"].GetComponent<GuiAnimation>().Play();
        }
        else
        {
            _socialBtns.GetComponent<GuiAnimation>().Play();
        }

        // Repositions after toggling so the grid closes the gap left by the hidden element.
        _grid.Reposition();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("lifesPopupName");
        Labels["Description"].text = Translator.Translate("lifesPopupDescription");
        Labels["Request"].text = Translator.Translate("lifesBtnRequest");
    }

    public override void Hide()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();

        base.Hide();
    }

    public override void Destroy()
    {
        SocialButtons.AuthorizationCompleted -= AuthorizationCompleted;
        SocialButtons.Stop();
        base.Destroy();
    }

    protected override void OnClick()
    {

        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupLifes>();
                break;
            
            case "Inapp":
                // A failed purchase leaves this popup open and opens the money popup on top; a
                // successful one closes it.
                if (!MoneyService.BuyItem("life", PlayerLifes.LifesMax - PlayerLifes.Lifes))
                {
                    Manager.ShowWidget<PopupMoney>();
                }
                else
                {
                    Manager.HideWidget<PopupLifes>();
                }
                break;

            case "Request":
                Manager.ShowWidget<PopupRequest>();
                break;

            default:
                SocialButtons.OnClick();
                break;
        }
    }

    #endregion
}
