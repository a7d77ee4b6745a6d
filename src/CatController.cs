/*
 * Drives the cat's jump and animations from an EasyJoystick. jump sets upward velocity only when
 * not flying and then marks it flying; any collision clears flying, and Ground or Floor contacts
 * return to idle. Joystick moves pick walk or run by stick y and scale playback speed, while the
 * repeating idle check handles a released stick.
 */
using UnityEngine;

public class CatController : MonoBehaviour {
	
	private Rigidbody _rigidbody;
	private Transform _transform;
	private Animation _animation;
	private bool flying;
	public EasyJoystick joyStick;
	public Vector3 jumpVector;
	public float jumpVelocity;

	void Start () {
		flying = false;
		_rigidbody = rigidbody;
		_transform = transform;
		_animation = animation;
		// After 1 s, checks every 0.3 s and switches to idle when stick y is within ±0.05 and the cat
		// is not flying.
		InvokeRepeating("checkIdle", 1f, 0.3f);
	}
	
	public void jump () {
		if(!flying){
			Vector3 moveVector = _rigidbody.velocity;
			moveVector.y = jumpVelocity;
			_rigidbody.velocity = moveVector;
			_animation.CrossFade("A_jump_idle");
			flying = true;
		}
	}
	
	void OnCollisionEnter(Collision col){
		flying = false;
		if (col.transform.tag == "Ground" || col.transform.tag == "Floor"){
			_animation.CrossFade("A_idle");
		}
	}
	
	void On_JoystickMove (MovingJoystick move) {
		if (!flying){
			// Below 0.82 forward tilt the cat walks, and at or above it runs.
			if (move.joystickValue.y < 0.82f){
				_animation.CrossFade("A_walk");
				if (move.joystickValue.y < 0) {
					// Backward tilt walks slower: y -0.7 with speed.y 1 gives 0.5 + 0.7/1.4 = 1.0.
					_animation["A_walk"].speed = 0.5f + Mathf.Abs(move.joystickValue.y/(1.4f * move.joystick.speed.y)); 
				}else if (move.joystick.speed.y > 0){
					_animation["A_walk"].speed = 0.5f + move.joystickValue.y/move.joystick.speed.y;
				}
			}else {
				_animation.CrossFade("A_run");
				_animation["A_run"].speed = 1.15f * move.joystickValue.y/move.joystick.speed.y;		
			}
		}
	}

	void checkIdle(){
		if (flying || joyStick.JoystickValue.y > 0.050f || joyStick.JoystickValue.y < -0.050f){}
		else {
				_animation.CrossFade("A_idle");
		}
	}
}
