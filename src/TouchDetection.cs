/*
 * While isEnable is set, turns left mouse button presses into drag callbacks. A press fires
 * OnTouchDetected; each frame of a hold reports the drag so far, and the release reports the final
 * drag. Each drag is the start position minus the current position, divided by a screen-size
 * ratio.
 */
using UnityEngine;

public class TouchDetection : MonoBehaviour
{
    public System.Action OnTouchDetected;
    public System.Action<Vector2> OnTouchHold;
    public System.Action<Vector2> OnTouchReleased;
    public bool isEnable = false;

    private Vector2 _startPos;
    private Vector2 _curPos;
    private Vector2 _endPos;
    private bool isTouching = false;
    float ratio;

    private void OnEnable()
    {
        // Width plus half the height, read on enable: 1920x1080 gives 2460, so a 246-pixel drag
        // reports about 0.1.
        ratio = Screen.width + (Screen.height / 2f);
    }

    private void Update()
    {
        if (!isEnable)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            isTouching = true;
            _startPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (OnTouchDetected != null)
                OnTouchDetected();
        }

        // isTouching is cleared before the hold check below, so the release frame sends no hold
        // callback.
        if (Input.GetMouseButtonUp(0))
        {
            isTouching = false;
            _endPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (OnTouchReleased != null)
                OnTouchReleased((_startPos - _endPos) / ratio);
        }

        if (isTouching)
        {
            _curPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            if (OnTouchHold != null)
                OnTouchHold((_startPos - _curPos) / ratio);
        }
    }
}
