/*
 * Shows the left and right scroll buttons to match the page position and turns their clicks into
 * ScrollController.Next calls, with right moving forward and left moving back.
 */
using UnityEngine;

public class ScrollButtonController : MonoBehaviour {

    [SerializeField]
    private UIButton _left;
    [SerializeField]
    private UIButton _right;
    [SerializeField]
    private ScrollController _controller;

    private EventDelegate _click;
    private bool _isCenter;

    private void Start()
    {
        // One shared delegate, so OnDestroy removes the same instance it added.
        _click = new EventDelegate(OnClick);
        _left.onClick.Add(_click);
        _right.onClick.Add(_click);
    }

    public void UpdateView(State state)
    {
        switch (state){
                case State.Left:
                    _left.gameObject.SetActive(true);
                    _right.gameObject.SetActive(false);
                    break;
                case State.Right:
                    _left.gameObject.SetActive(false);
                    _right.gameObject.SetActive(true);
                    break;
                case State.Center:
                    // Center turns both buttons on only when coming from an edge; repeated Center
                    // calls do nothing.
                    if (_isCenter) return;
                    _right.gameObject.SetActive(true);
                    _left.gameObject.SetActive(true);
                    break;
            }

        // Left and Right clear the flag, so the next Center shows both buttons again.
        _isCenter = state == State.Center;

    }

    private void OnClick()
    {
        _controller.Next(UIButton.current == _right);
    }
	

    private void OnDestroy()
    {
        _left.onClick.Remove(_click);
        _right.onClick.Remove(_click);
        _click = null;
    }

    public enum State { Left, Right, Center }

}
