using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A screen or popup: a plain class that the scene's WindowManager creates once and addresses by
/// its type. Its Body is the prefab at Resources/Folder+Name; its Buttons and Labels are the Body's
/// UIButtons and UILabels by object name, and every button's click calls OnClick.
/// Life cycle: Init once, then Show (Translate, the show animation, Open), Hide (the hide
/// animation, Close), and Destroy when the scene ends.
/// </summary>
public abstract class BaseWidget
{
    protected string Folder = "Prefabs/GUI/";
    /// <summary>The prefab's name; the type's name unless Init sets it before base.Init.</summary>
    protected string Name;
    protected GameObject Body;
    protected WindowManager Manager;
    protected Dictionary<string, UIButton> Buttons = new Dictionary<string, UIButton>();
    protected Dictionary<string, UILabel> Labels = new Dictionary<string, UILabel>();

    private WidgetAnimationController _animation;

    /// <summary>True from Show until Close.</summary>
    public bool IsShown { get; private set; }

    /// <summary>
    /// Builds the widget for the manager; the Body stays hidden until Show. After the scene's
    /// OnLevelLoaded, the Body's behaviours hear it here. Throws FileNotFoundException when the
    /// prefab is missing.
    /// </summary>
    internal void Create(WindowManager manager, bool isLevelLoaded)
    {
        Manager = manager;
        Init();
        if (isLevelLoaded)
        {
            foreach (var behaviour in Body.GetComponentsInChildren<AdvancedBehaviour>(true))
            {
                behaviour.OnLevelLoaded();
            }
        }
        Body.SetActive(false);
    }

    protected virtual void Init()
    {
        if (Name == null)
        {
            Name = GetType().Name;
        }
        var prefab = Resources.Load(Folder + Name) as GameObject;
        if (prefab == null)
        {
            throw new System.IO.FileNotFoundException(Name + " can't open: its prefab is missing", "Resources/" + Folder + Name);
        }
        Body = (GameObject)Object.Instantiate(prefab);
        Body.name = Name;
        Body.transform.parent = Manager.transform;
        foreach (var button in Body.GetComponentsInChildren<UIButton>(true))
        {
            Buttons[button.name] = button;
            EventDelegate.Add(button.onClick, OnClick);
        }
        foreach (var label in Body.GetComponentsInChildren<UILabel>(true))
        {
            Labels[label.name] = label;
        }
        _animation = Body.GetComponent<WidgetAnimationController>();
        if (_animation != null)
        {
            EventDelegate.Add(_animation.OnFinishedShow, Open);
            EventDelegate.Add(_animation.OnFinishedHide, Close);
        }
        EventsBus.AddEventListener(typeof(LanguageChangeEvent), Translate);
    }

    public virtual void Show()
    {
        IsShown = true;
        Body.SetActive(true);
        Translate();
        if (_animation != null)
        {
            _animation.Show();
        }
        else
        {
            Open();
        }
    }

    /// <summary>Runs when the show animation has finished.</summary>
    protected virtual void Open()
    {
    }

    public virtual void Hide()
    {
        if (_animation != null)
        {
            _animation.Hide();
        }
        else
        {
            Close();
        }
    }

    /// <summary>Runs when the hide animation has finished; the Body is hidden.</summary>
    protected virtual void Close()
    {
        IsShown = false;
        Body.SetActive(false);
    }

    public virtual void Destroy()
    {
        EventsBus.RemoveEventListener(Translate);
    }

    protected virtual void Translate(IEvent @event = null)
    {
    }

    protected virtual void OnClick()
    {
    }

    /// <summary>The device's back key, when this is the top widget shown.</summary>
    public virtual void OnBackAction()
    {
    }

    /// <summary>
    /// Clones the first T under the Body next to itself until there are count of them, names them
    /// "0" to "count-1" and lays out their UIGrid.
    /// </summary>
    protected T[] CreateGroup<T>(int count) where T : Component
    {
        return CreateGroup<T>(Body, count);
    }

    protected T[] CreateGroup<T>(GameObject root, int count) where T : Component
    {
        var template = root.GetComponentsInChildren<T>(true)[0];
        var parent = template.transform.parent;
        var group = parent.GetComponentsInChildren<T>(true).Where(t => t.transform.parent == parent).ToList();
        while (group.Count < count)
        {
            group.Add(NGUITools.AddChild(parent.gameObject, template.gameObject).GetComponent<T>());
        }
        for (var i = 0; i < group.Count; i++)
        {
            group[i].name = i.ToString();
        }
        var grid = parent.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
        return group.ToArray();
    }
}
