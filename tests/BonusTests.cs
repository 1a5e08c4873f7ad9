using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A pre-level bonus bought in the targets popup, through the shipped PopupTargets and a PopupBooster
/// built from a prefab the test makes: the objects, components and serialized fields its code reads.
/// </summary>
public class BonusTests
{
    /// <summary>A child named so, with the components in order; a null parent makes a root.</summary>
    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name);
        child.transform.parent = parent == null ? null : parent.transform;
        foreach (var type in components)
        {
            child.AddComponent(type);
        }
        return child;
    }

    /// <summary>Sets a serialized field, as the prefab holds it, on the component of the field's type.</summary>
    private static void Set(GameObject owner, Type type, string field, object value)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var info = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(owner.GetComponents<Component>().First(type.IsInstanceOfType), value is GameObject && info.FieldType != typeof(GameObject)
                    ? ((GameObject)value).GetComponents<Component>().First(info.FieldType.IsInstanceOfType) : value);
                return;
            }
        }
    }

    /// <summary>
    /// Builds the body under an inactive holder, so that nothing in it wakes before its fields are
    /// set, and makes it the prefab.
    /// </summary>
    private static void AddPrefab(string name, Action<GameObject> build)
    {
        var holder = new GameObject("holder");
        holder.SetActive(false);
        var body = Child(holder, name);
        build(body);
        body.transform.parent = null;
        UnityHost.AddPrefab("Prefabs/GUI/" + name, body);
    }

    private static void AddPopupBooster(GameObject body)
    {
        Child(body, "Panel", typeof(TweenPosition));
        Child(body, "PopupName", typeof(UILabel));
        var inapp = Child(Child(body, "Inapps", typeof(UIGrid)), "Inapp", typeof(PartBoosterInapp));
        Set(inapp, typeof(PartBoosterInapp), "_price", Child(inapp, "Price", typeof(UILabel)));
        Set(inapp, typeof(PartBoosterInapp), "_amount", Child(inapp, "Amount", typeof(UILabel)));
        Set(inapp, typeof(PartBoosterInapp), "_icon", Child(inapp, "Icon", typeof(UISprite)));
    }

    [Fact]
    public void ABonusBoughtInTheTargetsPopupIsOnAndTakenAtPlay()
    {
        StartTests.StartGame();
        UnityHost.Run(1);
        AddPrefab("PopupBooster", AddPopupBooster);
        var db = GameDbController.Instance;
        db.UpdateMoney(MoneyService.GetPrice("booster7", 1), -1);
        db.UpdateLevelInfo(new LevelInfo(2, 0, 0, true, false, 0), false);
        GameplaySettings.Level = 2;
        WindowManager.Instance.ShowWidget<PopupTargets>();
        var twist = Object.FindObjectsOfType<PartBonus>().Single(b => b.Id == "booster7");

        // None owned: the part's click opens the booster popup, where the first offer buys one.
        twist.SendMessage("OnClick");
        Object.FindObjectsOfType<PartBoosterInapp>().Single(p => p.name == "0").SendMessage("OnClick");

        Assert.True(twist.IsActive);
        Assert.Equal(1, db.CountInInventory("booster7"));
        GameObject.Find("PopupTargets").transform.FindChild("Body/Play").SendMessage("OnClick");
        Assert.True(AppModel.LevelModel.Bonuses.Twist);
        Assert.Equal(0, db.CountInInventory("booster7"));
    }
}
