/*
 * Passes press and drag events from this object on to a serialized GUIDragObject, so another
 * object can act as its drag handle.
 */
using UnityEngine;

public class GUIDragView : MonoBehaviour {

    [SerializeField]
    private GUIDragObject _target;

    private void OnPress(bool pressed){
        if (_target && enabled && NGUITools.GetActive(gameObject)){
            _target.OnPress(pressed);
        }
    }

    private void OnDrag(Vector2 delta){
        if (_target && NGUITools.GetActive(this)){
            _target.OnDrag(delta);
        }
    }
	
}
