using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of an ordinary candy; it may carry extra views, such as the bonus-time badge.
/// </summary>
public class OrdynaryCandyView : BaseColoredCandyView
{
    private readonly List<GameObject> _additionalViews = new List<GameObject>();

    public void AddAdditionalView(GameObject view)
    {
        view.transform.parent = transform;
        view.transform.localPosition = new Vector3(0f, 0f, -0.1f);
        _additionalViews.Add(view);
    }

    public override void Clear()
    {
        base.Clear();
        _additionalViews.ForEach(Destroy);
        _additionalViews.Clear();
    }
}
