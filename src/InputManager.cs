/*
 * Turns keyboard, touch and mouse input into InputState values and pushes each to registered
 * IInputObserver objects through OnValueChanged. Update works only while isDisable is false, which
 * GameManager sets during ads. Each frame it takes at most one keyboard branch, then handles every
 * touch or, with no touches, the mouse. Touches become left- or right-half taps, and outside
 * gameplay a long enough release becomes a swipe. fingerStartPos and isSwipe are single shared
 * fields, so the latest began touch sets the start point used for every ended touch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour, IInputObserverable {
	public static InputManager inst;
	
    public bool isGamePlay;
    public bool isDisable;
	
    private delegate void OnValueChangedDel(InputState inputState);
    private event OnValueChangedDel OnValueChanged;
	
 	private Vector2 fingerStartPos = Vector2.zero;	
 	private bool isSwipe;
    private float minSwipeDist = 10f;
	
 	/// <summary>
 	/// Observers must be registered before any state is set, because the setter invokes the event
 	/// without a null check. Setting the same state twice notifies twice.
 	/// </summary>
 	private InputState State {
		set { OnValueChanged(value); }
	}
	void Awake() {
		inst = this;
	}
	
 	public void Register(IInputObserver observer) {
		OnValueChanged += observer.Notify;
	}
	
  	public void UnRegister(IInputObserver observer) {
		OnValueChanged -= observer.Notify;
	}


	void Update() {
        // The else-if chain lets one key action through per frame, in this order: Click, Menu,
        // Jump or Up, Control press or release, then Down press or release.
        if(!isDisable) {
            if (Input.GetButtonDown("Click")) {
                State = InputState.Click;
            } else if (Input.GetButtonDown("Menu")) {
                State = InputState.Menu;
            } else if (Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.UpArrow)) {
                State = InputState.Pause;
            } else if (Input.GetKeyDown(KeyCode.UpArrow)) {
                State = InputState.Pause;
            } else if (Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl)) {
                TapLeftDown();
            } else if(Input.GetKeyUp(KeyCode.LeftControl) || Input.GetKeyUp(KeyCode.RightControl)) {
                TapUp();
            } else if (Input.GetKeyDown(KeyCode.DownArrow)) {
                TapLeftDown();
            } else if (Input.GetKeyUp(KeyCode.DownArrow)) {
                TapUp();
            }

            if (Input.touchCount > 0) {
                // UI hit-testing uses only the first touch, and its result applies to every touch
                // in the loop.
                bool overUI = EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
                foreach (Touch touch in Input.touches) {                
                    switch (touch.phase) {
                    
                        case TouchPhase.Began:
                            fingerStartPos = touch.position;
                            if(!overUI){
                                // Screen.width/2 is integer division: on a 1081-pixel-wide screen
                                // the split is 540, so any x above 540 counts as right.
                                if(fingerStartPos.x > Screen.width/2) {
                                    State = InputState.TapRightDown;
                                } else {
                                    State = InputState.TapLeftDown;
                                }                            
                            }
                            // isSwipe is set even for touches over UI, so a drag that starts on a
                            // button can still become a swipe.
                            isSwipe = true;
                            break;                    
                        
                        case TouchPhase.Stationary:
                            // Touch stationary
                            break;
                        
                        case TouchPhase.Canceled:                        
                                    isSwipe = false;
                            break;
                        case TouchPhase.Ended:
                            float dist = (touch.position - fingerStartPos).magnitude;
                            // Outside gameplay, a release more than 10 px from the start becomes a
                            // swipe. From (100,100) to (105,108) is about 9.4 px, so it falls to
                            // the tap branch.
                            if (!isGamePlay && isSwipe && dist > minSwipeDist) {
                                State = getSwipeDirection(touch);
                            }
                            else {
                                // Only left-half releases not over UI produce TapUp; right-half
                                // releases send nothing.
                                bool leftSide = touch.position.x < (Screen.width / 2);
                                if (leftSide && !overUI) {
                                    State = InputState.TapUp;
                                }
                            }
                            break;
                    }
                }
            } else {
                //mouse input
                if (Input.GetMouseButtonDown(1)) {
                    State = InputState.Pause;
                }
                else if (Input.GetMouseButtonDown(0)) {
                    TapLeftDown();
                }
                else if (Input.GetMouseButtonUp(0)) {
                    TapUp();
                }
            }
        }
	}
	
    private void TapLeftDown() {
        // Sends nothing when the pointer is over a UI object, so clicks on buttons do not reach
        // observers.
        bool overUI = EventSystem.current.IsPointerOverGameObject();
        if(!overUI) {
            if(isGamePlay) {
                State = InputState.TapLeftDown ;
            } else {
                State = InputState.TapLeftDown ;
            }
        }
    }

    private void TapUp() {
        bool overUI = EventSystem.current.IsPointerOverGameObject();
        if(!overUI) {
            if(isGamePlay) {
                State = InputState.TapUp ;
            } else {
                State = InputState.TapUp ;
            }
        }
    }

    private InputState getSwipeDirection(Touch touch) {
        Vector2 dir = touch.position - fingerStartPos;

        InputState ret = InputState.None;
            
        // The larger axis wins and a tie counts as vertical. For (30,-50), y is larger and
        // negative, so the result is SwipeDown.
        if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y)) {
            // the swipe is horizontal:
            if (Mathf.Sign (dir.x) > 0) {
                ret = InputState.SwipeRight;                
            } else {
                ret = InputState.SwipeLeft;                
            }
        } else {
            if (Mathf.Sign (dir.y) > 0) {
            // the swipe is vertical:
                ret = InputState.SwipeUp;                
            } else {
                ret = InputState.SwipeDown;                
            }
        }
        
        return ret;
    }
}
