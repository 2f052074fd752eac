/*
 * Lets the user drag an object around the world up axis and, on release, snaps it to the nearest
 * multiple of a fixed step measured from where the drag began. While the left button is held,
 * MouseRotate turns the object directly. On release it sets newRotation and animateRotation, and
 * Update then eases only the yaw toward newRotation each frame. The fields initRotation, initTouch
 * and newRotation carry state from press to release, so a release depends on an earlier press.
 * TouchRotate applies the same snapping to the first touch, turning by twice the angle between
 * successive camera rays.
 */
using UnityEngine;

public class EventDragRotarAnilloC : MonoBehaviour
{
	
    public float speed = 0.5f;
    
    private Quaternion initRotation;
    private Vector2 initTouch, lastTouch;
    private Ray lastRay;
	
    public bool animateRotation;
	
    /* cached transform */
    private Transform _transform;
	
    /* internals of smoothdamp */
    private float _velocity;
    private Quaternion newRotation;
    /// <summary>
    /// Half of the snap step. The step itself is twice this, about 25.714 degrees.
    /// </summary>
    private float minRotationAngle = 12.857f;
	
    /* minimumTimeToReachTarget is the time how long it takes to get from current to next angle */
    public float minimumTimeToReachTarget = 0.5f;
    public int maximumRotateSpeed = 40;
    void Start ()
    {
        /* Cache object transform */
        _transform = transform;
    }
 
    void Update ()
    {
        // While the menu is shown, the pending target is applied at once instead of being eased.
        if(AppController.menuVisible && animateRotation){
            _transform.rotation = newRotation;
            return;
        }
		
        if(animateRotation)
        {
            /* Calculate rotation */
            Vector3 fromAngle = _transform.rotation.eulerAngles;
            Vector3 toAngle = newRotation.eulerAngles;
			
            // Only yaw is damped. The x and z angles are kept from the current rotation.
            _transform.rotation = Quaternion.Euler(
				fromAngle.x,
                Mathf.SmoothDampAngle(fromAngle.y,toAngle.y, ref _velocity, minimumTimeToReachTarget, maximumRotateSpeed),
                fromAngle.z
            );
            
            /* Finish the animation */
            if(Quaternion.Angle(_transform.rotation, newRotation) < 0.1f) {
                // Once the rotation is within 0.1 degrees, the exact target is set so no residual
                // offset remains, and the animation stops.
                _transform.rotation = newRotation;
                animateRotation = false;
            }
		}
        // Input is read after the animation step, so a press in the same frame stops the animation
        // before it resumes.
        MouseRotate();
        
    }
    
    private void MouseRotate(){
        if(Input.GetMouseButtonDown(0)){ // if left button pressed...
            // A press during an animation starts from that animation's target, which keeps later
            // snaps on the same grid.
            initRotation = (animateRotation)?newRotation:_transform.rotation;
            initTouch = Input.mousePosition;
            animateRotation = false;
        } else if (Input.GetMouseButton(0)) {
            _transform.Rotate(0, -Input.GetAxis("Mouse X"), 0, Space.World);
        } else if (Input.GetMouseButtonUp(0)) {
            // Quaternion.Angle is never negative, so the direction comes from the horizontal mouse
            // travel below. Example: a 40 degree drag gives modAngle 14.286, which is at least
            // half a step, so interval 1 rounds up to two steps, or 51.428 degrees. A 30 degree
            // drag gives modAngle 4.286 and stays at one step, or 25.714 degrees.
            float differenceAngle =  Quaternion.Angle(initRotation, _transform.rotation);
            float modAngle = Mathf.Abs(differenceAngle) % (minRotationAngle*2);
            
            float interval = (differenceAngle - modAngle) / (minRotationAngle*2);
            float sign = -Mathf.Sign(Input.mousePosition.x - initTouch.x);
            
            if(modAngle < minRotationAngle) {
                newRotation = initRotation * Quaternion.Euler(0, interval * minRotationAngle * 2 * sign, 0);
            } else if (modAngle >= minRotationAngle) {
                newRotation = initRotation * Quaternion.Euler(0, (interval+1) * minRotationAngle * 2 * sign, 0);
            }
            
            animateRotation = true;
        }
    }
	
    private void TouchRotate(){
        if (Input.touchCount > 0){
            Touch touch = Input.GetTouch(0);
            Ray ray = Camera.main.ScreenPointToRay(touch.position);
            Debug.DrawRay(transform.position, -ray.direction*40,Color.yellow);
			
            if (touch.phase == TouchPhase.Began) {
                initRotation = (animateRotation)?newRotation:_transform.rotation;
                lastTouch = initTouch = touch.position;
                lastRay =  Camera.main.ScreenPointToRay(touch.position);
                animateRotation = false;
            } else if (touch.phase == TouchPhase.Moved) {
                Ray newRay = Camera.main.ScreenPointToRay(touch.position);
                // Angle between this ray and the previous one. It is signed below by which way the
                // touch moved and doubled when applied.
                float angle = Vector3.Angle(-newRay.direction, -lastRay.direction);
                if(lastTouch.x - touch.position.x<0){
                    angle = -1*angle;
                }

                _transform.Rotate(Vector3.up, angle*2, Space.World);

                lastRay = newRay;
                lastTouch = touch.position;
            } else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                // Same rounding to the nearest step as the mouse release, with the sign taken from
                // the touch's horizontal travel.
                float differenceAngle =  Quaternion.Angle(initRotation, _transform.rotation);
                float modAngle = Mathf.Abs(differenceAngle) % (minRotationAngle*2);
                
                float interval = (differenceAngle - modAngle) / (minRotationAngle*2);
                float sign = -Mathf.Sign(touch.position.x - initTouch.x);
                
                if(modAngle < minRotationAngle) {
                    newRotation = initRotation * Quaternion.Euler(0, interval * minRotationAngle * 2 * sign, 0);
                } else if (modAngle >= minRotationAngle) {
                    newRotation = initRotation * Quaternion.Euler(0, (interval+1) * minRotationAngle * 2 * sign, 0);
                }
                
                animateRotation = true;
				
            }
        }
    }
    
}
