/*
 * Lists the player's mail, inbox items followed by outgoing requests, in rows grouped into
 * scrollable boxes, and lets the player accept all inbox items or send all requests at once. Init
 * places the body at a resolution-dependent start point and creates the first box of rows; each
 * Show rebuilds the rows from the current mail, adding boxes when items outnumber rows. After a
 * bulk action the affected rows are deactivated and the popup hides once no other live row
 * remains.
 */
using UnityEngine;

public class PopupMail : BasePopup
{
    /// <summary>
    /// Rows per box; BuildMailList divides by it to work out how many boxes to add.
    /// </summary>
    public const int LimitInBox = 4;

    private PartMail[] _mails;
    private UIGrid _grid;

    #region BasePopup Implementation

    protected override void Init()
    {
        base.Init();

        var body = Body.transform.FindChild("Body");
        // Both the tween start and the current position are set, so the slide-in begins from the
        // same resolution-specific point.
        var position = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
        body.GetComponent<TweenPosition>().from = position;
        body.localPosition = position;
        
        _grid = Body.GetComponentInChildren<UIGrid>();
        CreateGroup<PartMail>(LimitInBox);
        _mails = Body.GetComponentsInChildren<PartMail>();
    }

    public override void Show()
    {
        base.Show();
        BuildMailList();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["PopupName"].text = Translator.Translate("mailPopupName");
        Labels["Message"].text = Translator.Translate("mailMessage");
        Labels["SendAll"].text = Translator.Translate("mailBtnSendAll");
        Labels["AcceptAll"].text = Translator.Translate("mailBtnAcceptAll");
    }

    private void BuildMailList()
    {
        // A null ActualMail counts as no mail, so both counts are zero and only the empty-mail
        // message shows.
        int inboxItemsCount = MailService.ActualMail == null ? 0 : MailService.ActualMail.Inbox.Count;
        int itemsCount = inboxItemsCount + (MailService.ActualMail == null ? 0 : MailService.ActualMail.Requests.Count);
        
        Labels["Message"].gameObject.SetActive(itemsCount == 0);

        //add reference lists if necessary
        if (_mails.Length < itemsCount)
        {
            // Adds boxes until every item has a row; e.g. 10 items need ceil(10/4) = 3 boxes.
            CreateGroup<ScrollItemBox>(Mathf.CeilToInt(itemsCount / (float)LimitInBox));
            // Re-read so the array includes rows from the new boxes, and the hidden ones.
            _mails = Body.GetComponentsInChildren<PartMail>(true);
        }

        //fill reference lists
        for (int i = 0; i < _mails.Length; i++)
        {
            PartMail mail = _mails[i];
            mail.IsVisible = i < itemsCount;

            // Inbox items fill the first rows and requests follow; e.g. 3 inbox and 2 requests put
            // inbox 0-2 in rows 0-2 and requests 0-1 in rows 3-4, hiding the rest.
            if (i < inboxItemsCount)
            {
                _mails[i].InitInboxItem(MailService.ActualMail.Inbox[i]);
            }
            else if (i < itemsCount)
            {
                _mails[i].InitRequestItem(MailService.ActualMail.Requests[i - inboxItemsCount]);
            }
        }

        _grid.Reposition();
    }

    /// <summary>
    /// Deactivates every visible, not yet deactivated row of one kind, inbox when the flag is true
    /// and requests when false. Any such row of the other kind keeps the popup open; e.g. AcceptAll
    /// with 2 inbox rows and 1 request row leaves the request row, so the popup stays.
    /// </summary>
    private void Deactivate(bool deactivateAllInbox)
    {
        bool isClose = true;
        for (int i = 0; i < _mails.Length; i++)
        {
            PartMail mail = _mails[i];
            if (!mail.IsVisible || mail.IsDeactive)
            {
                continue;
            }

            if (mail.IsInboxItem == deactivateAllInbox)
            {
                mail.IsDeactive = true;
            }
            else
            {
                isClose = false;
            }
        }

        if (isClose)
        {
            Manager.HideWidget<PopupMail>();
        }

    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupMail>();
                break;

            case "SendAll":
                MailService.FlushAllRequests();
                Deactivate(false);
                break;

            case "AcceptAll":
                MailService.AcceptAllInboxItems();
                Deactivate(true);
                break;
        }
    }

    #endregion
}
