/*
 * Turns mouse or touch input into swipe, move and pinch-zoom events, and exposes the most recently
 * enabled detector through a static Instance. A press starts tracking. While pressed, each frame
 * raises onZoom for two touches or onMove with the pointer delta, and a release raises onSwipe
 * with the vector from the press point. When a touch overlay and a Canvas on the same object are
 * both set, input outside the overlay rectangle cancels tracking.
 */
namespace RALNEDEX
{
    using UnityEngine;

    public class GestureDetector : MonoBehaviour
    {
        #region delegates

        public delegate void SwipeDelegate(Vector2 swipeVector);
        public delegate void MoveDelegate(Vector2 swipeVector);
        public delegate void ZoomDelegate(float zoomDelta);

        #endregion

        #region events
        public event SwipeDelegate onSwipe;
        public event MoveDelegate onMove;
        public event ZoomDelegate onZoom;
        #endregion

        #region inspector

        public RectTransform touchOverlay;

        #endregion

        #region private

        /// <summary>
        /// Set in OnEnable and cleared in OnDisable, so disabling any detector clears Instance even
        /// if another one is enabled.
        /// </summary>
        private static GestureDetector instance;
        private Vector3 prevTouchPosition = new Vector3();
        private Vector3 pressTouchPosition = new Vector3();
        private bool isPressed = false;
        private Canvas canvas;
        #endregion

        #region properties
        public static GestureDetector Instance
        {
            get
            {
                return GestureDetector.instance;
            }
        }
        #endregion

        #region Unity



        void Awake()
        {
            canvas = GetComponent<Canvas>();
            if (canvas == null && touchOverlay != null)
            {
                Debug.Log("GestureDetector have to be a child of Canvas for access to extended touch functionality.");
            }
        }

        void Update()
        {
            if (touchOverlay != null && canvas != null)
            {
                Vector3 canvasPos = touchOverlay.position;
                Rect overlaySize = touchOverlay.rect;
                Vector3 mousePos = Input.mousePosition;
                // Treats the overlay's position as its top-left corner in screen pixels and scales
                // the canvas-unit rect by scaleFactor. Leaving the area cancels the press and
                // returns before the release check, so no swipe fires.
                if (mousePos.x < canvasPos.x || mousePos.x > canvasPos.x + overlaySize.width * canvas.scaleFactor
                 || mousePos.y > canvasPos.y || mousePos.y < canvasPos.y - overlaySize.height * canvas.scaleFactor)
                {
                    isPressed = false;
                    return;
                }
            }

            if (Input.GetMouseButtonDown(0) && isPressed == false)
            {
                isPressed = true;
                prevTouchPosition = pressTouchPosition = Input.mousePosition;
            }

            // Release fires onSwipe with the vector from the press position.
            if (Input.GetMouseButtonUp(0))
            {
                if (onSwipe != null)
                {
                    onSwipe(Input.mousePosition - pressTouchPosition);
                }
                isPressed = false;
            }

            // After a release isPressed is false, so the release frame raises no move or zoom.
            if (isPressed == false)
                return;

            if (Input.touchCount == 2 && onZoom != null)
            {
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Positive when the fingers move together: distances of 200 then 150 give 50.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                onZoom(deltaMagnitudeDiff);
            }else if(onMove != null)
            {
                // onMove receives the per-frame pointer delta, since prevTouchPosition is updated
                // at the end of every pressed frame.
                onMove(Input.mousePosition - prevTouchPosition);
            }

            prevTouchPosition = Input.mousePosition;

        }

        void OnEnable()
        {
            GestureDetector.instance = this;
        }

        void OnDisable()
        {
            GestureDetector.instance = null;
        }
        #endregion
    }
}
