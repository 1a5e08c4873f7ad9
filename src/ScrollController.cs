/*
 * Holds the current page index and keeps the button, content and point controllers in step with
 * it. Index is clamped to the range 0 through MaxIndex. Value gives scroll progress as the
 * content's x offset divided by the last page's x.
 */
using UnityEngine;

public class ScrollController : AdvancedBehaviour {

    public ScrollButtonController ButtonController;
    public ScrollDefaultContentController ContentController;
    public ScrollCheckController CheckController;

    public int Index { get; private set; }
    public float Value { get; private set; }

    private int _maxIndex;
    private Transform _content;
    private float _lenght;

    public override void OnLevelLoaded()
    {
        base.OnLevelLoaded();
        _content = ContentController.transform;
        // Negated x of the last page; with the last page at 600 and the content at -300, Value is
        // 0.5.
        _lenght = -ContentController.Lenght(_maxIndex);
        ButtonController.UpdateView(ScrollButtonController.State.Right);
        CenterOn(Index);
    }


    public void CenterOn(int index)
    {
        UpdateView(Mathf.Max(0, Mathf.Min(index, _maxIndex)));
    }

    
    public void Next(bool isReverse)
    {
        // Forward adds one and backward subtracts one, stopping at either end.
        UpdateView(isReverse ? Mathf.Min(Index + 1, _maxIndex) : Mathf.Max(0, Index - 1));
    }

    private void Update()
    {
        if (_content == null) return;
        // The pages' places are known once the content's Start has run; one page gives 0.
        if (_lenght == 0) _lenght = -ContentController.Lenght(_maxIndex);
        Value = _lenght == 0 ? 0 : (_content.localPosition.x / _lenght);
        
    }

    private void UpdateView(int index)
    {
        Index = index;
        // Page 0 shows only the right button, the last page only the left, and pages in between
        // show both.
        var state = Index == 0 ? ScrollButtonController.State.Right : Index == _maxIndex ? ScrollButtonController.State.Left : ScrollButtonController.State.Center;
        ButtonController.UpdateView(state);
        ContentController.UpdateView(Index);
        CheckController.UpdateView(Index);
    }

    public int MaxIndex
    {
        get { return _maxIndex; }
        set
        {
            _maxIndex = value;
            if (ContentController != null){
                _lenght = -ContentController.Lenght(_maxIndex);
            }
        }

    }
}
