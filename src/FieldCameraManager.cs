/*
 * Moves the field camera. One finger pans by dragging a world point hit on the ScreenRaycast
 * layer, and two moving fingers pinch-zoom along the ray through their midpoint while also
 * panning. Each free frame the position is clamped to a box that widens with depth, and the
 * background slides with depth. A tween lock moves the camera to a fixed spot and back; while the
 * lock is held or running, or the pointer is over UI, input and clamping are skipped. Quality
 * changes set the render scale and whether the FX layer is drawn.
 */
using UnityEngine;

public class FieldCameraManager : MonoBehaviour
{
    public static FieldCameraManager instance;

    public Camera cameraScrpit;
    Vector3? lastPosition = null;

    int lastTouchCount;

    float zoomSpeed = 0.5f;
    float zoomMouseSpeed = 2f;

    Vector2 p0;
    float z0;
    float maxZ = -1.5f;

    Vector2 maxs = new Vector2(4.56f, 4.69f);
    Vector2 mins = new Vector2(0.44f, -4.72f);

    Vector2 maxsMinusX0;
    Vector2 minsMinusX0;
    float maxDeltaZ;


    Vector3 lockedPosition = new Vector3(2.5f, -7f, -4.31f);
    Vector3? positionWhenWasLocked = null;
    IxdeniaTween.ZTweenSequence lockTween = null;
    bool cameraLocked = false;

    public GameObject background;
    public Vector3 backgroundInitialPositon;
    public Vector3 backgroundFinalPosition = new Vector3(0, 0.3f, 14.7f);
    Vector3 backgroundDiffPosition;

    ResoScaler resoScaler;

    // Use this for initialization
    void Start()
    {
        instance = this;

        cameraScrpit = GetComponent<Camera>();

        p0 = new Vector2(cameraScrpit.transform.position.x, cameraScrpit.transform.position.y);
        z0 = cameraScrpit.transform.position.z;
        maxsMinusX0 = maxs - p0;
        minsMinusX0 = mins - p0;
        maxDeltaZ = maxZ - z0;

        backgroundInitialPositon = background.transform.localPosition;
        backgroundDiffPosition = backgroundFinalPosition - backgroundInitialPositon;

        QualityManager.onQualityChange += ChangeScaleDependingQuality;
        // resoScaler must be fetched before the call below, which applies the current quality at
        // once instead of waiting for the first change event.
        resoScaler = GetComponent<ResoScaler>();
        ChangeScaleDependingQuality();
    }
    void UpdateBackgroundPosition()
    {
        // The background moves linearly with depth. With t = (z - z0) / maxDeltaZ, t = 0 keeps the
        // initial local position, t = 1 (z at maxZ) gives backgroundFinalPosition, and t = 0.5
        // lands halfway between them.
        background.transform.localPosition = backgroundInitialPositon + backgroundDiffPosition * (cameraScrpit.transform.position.z - z0)/ maxDeltaZ;
    }

    void ChangeScaleDependingQuality()
    {
        if (QualityManager.Quality == Quality.Low)
        {
            resoScaler.scale = 2;
            cameraScrpit.cullingMask &= ~(1 << LayerMask.NameToLayer("FX"));
        }
        if (QualityManager.Quality == Quality.Medium)
        {
            resoScaler.scale = 1.5f;
            cameraScrpit.cullingMask &= ~(1 << LayerMask.NameToLayer("FX"));
        }
        if (QualityManager.Quality == Quality.High)
        {
            resoScaler.scale = 1;
            cameraScrpit.cullingMask |= 1 << LayerMask.NameToLayer("FX");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While locked, tweening or over UI, the pan anchor is cleared and the frame ends early,
        // so neither input nor ClampPosition fights the lock tween.
        if (lockTween != null || cameraLocked)
        {
            Translate(null);
            return;
        }
        else if (IxdeniaEventSystem.IsPointerOverUI())
        {
            Translate(null);
            return;
        }

        UpdateMobile();

        // This is stored after UpdateMobile, so Translate compares the current touch count with
        // the previous frame's. A change, such as one finger becoming two, makes it re-anchor
        // instead of jumping.
        lastTouchCount = GetTouchCount();

        ClampPosition();
        
        UpdateBackgroundPosition();
    }

    private void UpdateEditor()
    {
        if (Input.GetAxis("Mouse ScrollWheel") < 0f || Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            Ray ray = cameraScrpit.ScreenPointToRay(Input.mousePosition);
            float value = Time.deltaTime * ((Input.GetAxis("Mouse ScrollWheel") < 0) ? zoomMouseSpeed : -zoomMouseSpeed);
            cameraScrpit.transform.Translate(ray.direction * value, Space.World);
        }
        if (Input.GetMouseButton(0))
        {
            Translate(Input.mousePosition);
        }
        else
        {
            Translate(null);
        }
    }

    private void UpdateMobile()
    {
        if (Input.touchCount == 2)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                Touch touch2 = Input.GetTouch(1);
                if (touch2.phase == TouchPhase.Moved)
                {
                    Vector2 screenPosition = (Input.GetTouch(0).position + Input.GetTouch(1).position) / 2;
                    Ray ray = cameraScrpit.ScreenPointToRay(screenPosition);

                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                    // The difference is positive when the fingers draw together. For example, 200
                    // px apart last frame and 180 now gives 20, which moves the camera 20 * 0.5 *
                    // deltaTime against the ray direction; spreading the fingers gives a negative
                    // value and moves it along the ray. At exactly maxZ, only a positive value
                    // still moves it.
                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                    if (cameraScrpit.transform.position.z != maxZ || deltaMagnitudeDiff > 0)
                    {
                        cameraScrpit.transform.Translate(ray.direction * deltaMagnitudeDiff * -zoomSpeed * Time.deltaTime, Space.World);
                    }
                    Translate(screenPosition);

                    return;
                }
            }
        }
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                Translate(Input.GetTouch(0).position);
                return;
            }
        }
        Translate(null);
    }


    void Translate(Vector3? position)
    {
        if (position == null)
        {
            lastPosition = null;
        }
        else
        {
            Ray ray = cameraScrpit.ScreenPointToRay(position.Value);
            int layerMask = LayerMask.GetMask("ScreenRaycast");

            RaycastHit hitInfo;
            // A miss leaves lastPosition as it was. On a hit with an anchor and an unchanged touch
            // count, the camera shifts in x and y by anchor minus hit. The anchor is kept, so the
            // grabbed world point stays under the pointer. Otherwise the hit becomes the new
            // anchor.
            if (Physics.Raycast(ray, out hitInfo, 10000.0f, layerMask))
            {
                if (lastPosition != null && lastTouchCount == GetTouchCount())
                {
                    Vector3 dif = lastPosition.Value - hitInfo.point;
                    cameraScrpit.transform.position += new Vector3(dif.x, dif.y, 0);
                }
                else
                {
                    lastPosition = hitInfo.point;
                }
            }

        }
    }

    int GetTouchCount()
    {
        return Input.touchCount;
    }

    void ClampPosition()
    {
        float z = Mathf.Clamp(cameraScrpit.transform.position.z, z0, maxZ);
        // The box is p0 alone at z = z0 and spans mins..maxs at z = maxZ, scaled linearly between.
        // For example, t = 0.5 gives max = p0 + (maxs - p0) * 0.5, so at the starting depth the
        // camera cannot pan at all.
        Vector2 max = p0 + maxsMinusX0 * (z - z0) / maxDeltaZ;
        Vector2 min = p0 + minsMinusX0 * (z - z0) / maxDeltaZ;
        cameraScrpit.transform.position = new Vector3(Mathf.Clamp(cameraScrpit.transform.position.x, min.x, max.x), Mathf.Clamp(cameraScrpit.transform.position.y, min.y, max.y), z);
    }


    public void FieldUpAndLockZoom()
    {
        // Re-locking mid-tween keeps the first saved position, so unlocking returns to where the
        // camera was before any lock. The tween lasts distance * 0.08, e.g. 5 units takes 0.4.
        // cameraLocked is set right away and stays true after this tween ends.
        if (lockTween != null)
        {
            lockTween.destroy();
        }
        else
        {
            positionWhenWasLocked = cameraScrpit.transform.position;
        }
        cameraLocked = true;
        lockTween = IxdeniaTween.use(cameraScrpit.gameObject).moveTo(lockedPosition, Vector3.Distance(lockedPosition, cameraScrpit.transform.position) * 0.08f, Easing.quadOut).call(() =>
        {
            lockTween = null;
        });
    }

    public void FieldDownAndUnlockZoom()
    {
        if (lockTween != null)
        {
            lockTween.destroy();
        }

        // cameraLocked only returns to false in the completion callback, so input stays blocked
        // until the camera is back at the saved position.
        if (positionWhenWasLocked != null && cameraScrpit != null)
        {
            lockTween = IxdeniaTween.use(cameraScrpit.gameObject).moveTo(positionWhenWasLocked.Value, Vector3.Distance(positionWhenWasLocked.Value, cameraScrpit.transform.position) * 0.08f, Easing.quadOut).call(() =>
            {
                lockTween = null;
                cameraLocked = false;
            });
        }
        else
        {
            lockTween = null;
        }
    }

    public bool IsCameraLocked()
    {
        return cameraLocked;
    }

    void OnDestroy()
    {
        QualityManager.onQualityChange -= ChangeScaleDependingQuality;
    }
}
