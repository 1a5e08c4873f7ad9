/*
 * Builds the shop popup's pages by cloning the first child of the centering container once per
 * page and filling each clone with shop parts, then recenters and removes the template.
 */
using UnityEngine;

public class PopupShop : BasePopup
{
    protected override void Init()
    {
        base.Init();
        var count = 72;
        const int cellSize = 25;

        // With 72 items and 25 per page this gives 3 pages holding 25, 25 and 22 parts.
        var pageCount = Mathf.Ceil((float)count/cellSize);

        var container = Body.GetComponentInChildren<UICenterOnChild>().gameObject;
        var presenter = container.transform.GetChild(0).gameObject;

        for (var i = 0; i < pageCount; i++)
        {
            var child = NGUITools.AddChild(container, presenter);
            child.name = i.ToString();
            CreateGroup<PartShop>(child, count > cellSize ? cellSize : count);
            count -= cellSize;
        }

        container.GetComponentInChildren<UICenterOnChild>().Recenter();
        NGUITools.Destroy(presenter);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name){
            case "Close":
                Manager.HideWidget<PopupShop>();
                break;
        }
    }
}
