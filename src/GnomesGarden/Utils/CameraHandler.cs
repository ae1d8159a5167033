/*
 * Pans and zooms a tk2d camera from touch or mouse input and keeps it within the area the current
 * zoom allows. A UniRx per-frame subscription calls DoUpdate, which sends touch devices other than
 * WebGL to HandleTouch and everything else to HandleMouse. Both feed PanCamera and ZoomCamera,
 * which clamp the position through GetMaxOffset and pin z to the value read in Awake. Block
 * cancels the subscription and Unblock restarts it.
 */
namespace GnomesGarden.Utils
{
    using System;

    using TimeManagerEngine;

    using UniRx;

    using UnityEngine;

    public sealed class CameraHandler : MonoBehaviour
    {
        [SerializeField] private Camera mainCamera;
        [SerializeField] private tk2dCamera tk2DCamera;

        [SerializeField] private float panSpeed = 650f;
        [SerializeField] private float panSpeedOnZoom = 30f;
        [SerializeField] private float zoomSpeedTouch = .01f;
        [SerializeField] private float zoomSpeedMouse = .05f;

        [SerializeField] private float[] zoomBounds = new float[2] {1f, 2f};

        /// <summary>
        /// Screen position of the last pan sample. A pinch also stores its starting midpoint here,
        /// and that point becomes the target of the zoom.
        /// </summary>
        private Vector3 lastPanPosition;
        private float startZOffset;
        private int panFingerId;
        /// <summary>
        /// Set on the first frame of a two-finger touch so that the next frame has earlier
        /// positions to compare against.
        /// </summary>
        private bool wasZoomingLastFrame;
        private Vector2[] lastZoomPositions;

        private IDisposable updater;

        private const string MOUSE_AXES_NAME = "Mouse ScrollWheel";

        private void Awake() {
            this.startZOffset = this.transform.position.z;
        }

        private void OnEnable() {
            // Disposing any earlier subscription first stops DoUpdate from running twice per frame
            // after the component is re-enabled.
            if (this.updater != null)
            {
                updater.Dispose();
            }

            this.updater = Observable.EveryGameObjectUpdate().Subscribe(_ => DoUpdate());

            // The tutorial handler is attached only if TutorialsManager is already set up when
            // this component is enabled.
            if (wqLocalSingletonBehaviour<TutorialsManager>.Inited) {
                wqLocalSingletonBehaviour<TutorialsManager>.I.TutorialShowen += OnTutorialWindowShow;
            }
        }

        private void OnDisable()
        {
            if (wqLocalSingletonBehaviour<TutorialsManager>.Inited)
            {
                wqLocalSingletonBehaviour<TutorialsManager>.I.TutorialShowen -= OnTutorialWindowShow;
            }

            if (this.updater != null)
            {
                updater.Dispose();
            }
        }

        private void OnDestroy()
        {
            if (wqLocalSingletonBehaviour<TutorialsManager>.Inited)
            {
                wqLocalSingletonBehaviour<TutorialsManager>.I.TutorialShowen -= OnTutorialWindowShow;
            }

            if (this.updater != null)
            {
                updater.Dispose();
            }
        }

        private void DoUpdate() {
            if (Input.touchSupported && Application.platform != RuntimePlatform.WebGLPlayer) {
                HandleTouch();
            } else {
                HandleMouse();
            }
        }

        private void HandleTouch() {

            switch (Input.touchCount) {
                // One finger pans. A new touch records its start position and finger id, and only
                // moves of that same finger pan.
                case 1: {
                        wasZoomingLastFrame = false;

                        var t = Input.GetTouch(0);

                        if (t.phase == TouchPhase.Began) {
                            lastPanPosition = t.position;
                            panFingerId = t.fingerId;
                        } else if (t.fingerId == panFingerId && t.phase == TouchPhase.Moved) {
                            PanCamera(t.position);
                        }

                        break;
                    }

                case 2: {
                        var currentPositions = new Vector2[2] {
                                                                  Input.GetTouch(0).position,
                                                                  Input.GetTouch(1).position
                                                              };

                        // The first pinch frame only records positions, so no zoom happens until
                        // the next frame.
                        if (!wasZoomingLastFrame) {
                            lastZoomPositions = currentPositions;
                            lastPanPosition = (lastZoomPositions[0] + lastZoomPositions[1]) * .5f;
                            wasZoomingLastFrame = true;
                        } else {
                            var currentMagnitude = Vector2.Distance(currentPositions[0], currentPositions[1]);
                            var prevMagnitude = Vector2.Distance(lastZoomPositions[0], lastZoomPositions[1]);

                            lastZoomPositions = currentPositions;

                            // Changes in finger distance of 2 pixels or less are ignored. Fingers
                            // closing give amount 1, which lowers ZoomFactor; spreading gives -1,
                            // which raises it.
                            if (Math.Abs(currentMagnitude - prevMagnitude) > 2f) {
                                ZoomCamera(mainCamera.ScreenToWorldPoint(lastPanPosition), currentMagnitude < prevMagnitude ? 1f : -1f, zoomSpeedTouch);
                            }
                        }
                        break;
                    }

                // Zero, or three or more, touches end any pinch, so the next two-finger touch
                // starts fresh.
                default: {
                        wasZoomingLastFrame = false;
                        break;
                    }
            }
        }

        private void HandleMouse() {
            /* On mouse down, cache it. */
            if (Input.GetMouseButtonDown(0))
            {
                lastPanPosition = Input.mousePosition;
            } else if (Input.GetMouseButton(0))
            {  /* Whenever we move the mouse, pan the camera given how much it has changed since we last cached the position */
                PanCamera(Input.mousePosition);
            }

            // Negated, so a positive scroll axis value gives -1 and raises ZoomFactor.
            var d = -Input.GetAxis(MOUSE_AXES_NAME);
            if (d != 0) ZoomCamera(mainCamera.ScreenToWorldPoint(Input.mousePosition), d > 0 ? 1 : -1, zoomSpeedMouse);
        }

        private void PanCamera(Vector3 targetPosition) {

            /* Determine how much to move the camera */
            var offset = mainCamera.ScreenToViewportPoint(lastPanPosition - targetPosition);
            // The drag since the last sample, in viewport fractions, times panSpeed. Dragging 100
            // pixels across a 1000-pixel-wide view moves the camera about 65 units at the default
            // speed, opposite to the drag.
            var move = new Vector3(offset.x * panSpeed, offset.y * panSpeed, 0);

            /* Perform the movement */
            transform.Translate(move, Space.World);

            /* Ensure the camera remains within bounds. */
            var pos = transform.position;
            // Clamping after the move means that at ZoomFactor 1 or less the camera snaps back to
            // the origin.
            var max = this.GetMaxOffset();
            pos.x = Mathf.Clamp(transform.position.x, -max.x, max.x);
            pos.y = Mathf.Clamp(transform.position.y, -max.y, max.y);
            pos.z = this.startZOffset;
            transform.position = pos;

            /* Cache the position */
            lastPanPosition = targetPosition;
        }

        private void ZoomCamera(Vector3 zoomTowards, float amount, float speed) {

            // A positive amount lowers ZoomFactor and a negative amount raises it, within
            // zoomBounds.
            tk2DCamera.ZoomFactor = Mathf.Clamp(tk2DCamera.ZoomFactor - amount * speed, this.zoomBounds[0], this.zoomBounds[1]);

            // Used only when amount is negative, where it is negative too, so the camera moves
            // toward zoomTowards. At ZoomFactor 1.5 with panSpeedOnZoom 30, diff is -1/45 and the
            // camera covers about 2.2 percent of the distance.
            var diff = 1 / (tk2DCamera.ZoomFactor * amount * this.panSpeedOnZoom);

            var pos = transform.position;
            if (amount < 0) {
                pos = transform.position + (transform.position - zoomTowards) * diff;
            }

            /* Ensure the camera remains within bounds. */
            var max = this.GetMaxOffset();
            pos.x = Mathf.Clamp(pos.x, -max.x, max.x);
            pos.y = Mathf.Clamp(pos.y, -max.y, max.y);
            pos.z = startZOffset;
            transform.position = pos;
        }

        private void OnTutorialWindowShow() {
            this.tk2DCamera.ZoomFactor = 1f;
            var pos = Vector3.zero;
            pos.z = startZOffset;
            this.tk2DCamera.transform.position = pos;
        }

        public void Block() {
            if (this.updater != null)
            {
                updater.Dispose();
            }

            this.tk2DCamera.ZoomFactor = 1f;
            var pos = Vector3.zero;
            pos.z = startZOffset;
            this.tk2DCamera.transform.position = pos;
        }

        public void Unblock() {
            if (this.updater != null)
            {
                updater.Dispose();
            }

            this.updater = Observable.EveryGameObjectUpdate().Subscribe(_ => this.DoUpdate());
        }

        private Vector2 GetMaxOffset() {
           
            // At ZoomFactor 1 or less, no panning is allowed.
            if(this.tk2DCamera.ZoomFactor <= 1f) {
                return Vector2.zero;
            }

            var maxOffset = Vector2.zero;
            // Half the native size minus half the visible size. With a native width of 1024 at
            // ZoomFactor 2, x may range from -256 to 256.
            maxOffset.x = this.tk2DCamera.NativeResolution.x / 2f - this.tk2DCamera.NativeResolution.x / (2f * this.tk2DCamera.ZoomFactor);
            maxOffset.y = this.tk2DCamera.NativeResolution.y / 2f - this.tk2DCamera.NativeResolution.y / (2f * this.tk2DCamera.ZoomFactor);
            return maxOffset;
        }
    }
}
