using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// PopupHelp from its shipped prefab, whose scroller's parts hold references to one another.
/// </summary>
public class HelpTests
{
    [Fact]
    public void RightArrowTurnsToTheNextPage()
    {
        StartTests.StartGame();
        WindowManager.Instance.ShowWidget<PopupHelp>();
        UnityHost.Run(1);

        Object.FindObjectsOfType<UIButton>().Single(b => b.name == "Right").SendMessage("OnClick");

        Assert.Equal(1, Object.FindObjectOfType<ScrollController>().Index);
    }
}
