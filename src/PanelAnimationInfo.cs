/*
 * Shows and hides a panel whose first child holds its content, using NGUI position, alpha and
 * scale tweens that are added to this object as needed. Animate ignores a repeat request for the
 * state already asked for, then runs each enabled effect. One overload sets its own finish
 * callbacks; the other sends every tween's finish to a caller's object and method. Hide tweens can
 * call disableNotify to deactivate the child, and show tweens can call shakeAnimation to play a
 * shake clip on the child. enableCollider switches a set list of colliders on or off.
 */
using UnityEngine;
using System;

/// <summary>
/// Shake clips, one per slide direction plus one used when the panel does not slide; shakeAnimation
/// picks one by SlideFrom.
/// </summary>
[System.Serializable]
public class animationList
{
    public AnimationClip shakeTop;
    public AnimationClip shakeDown;
    public AnimationClip shakeLeft;
    public AnimationClip shakeRight;
    public AnimationClip shakeScale;           
}

public class PanelAnimationInfo : MonoBehaviour {
		public SlideAnimation SlideFrom = SlideAnimation.none;
		public SlideAnimation SlideTo = SlideAnimation.none;
		/// <summary>
		/// Also makes Awake start a sliding panel with its child inactive; fade and scale panels
		/// start inactive either way.
		/// </summary>
		public bool disableWhenOfScreen = true;//if animation finish disable this object
		/// <summary>
		/// Durations are in seconds; forceFastShow replaces them with 0.01, and the first
		/// overload's scale hide always uses 0.1.
		/// </summary>
		public float SlideDuration = 1;
		public float FadeDuration = 1;
		public float ScaleDuration = 1;
		public bool Fade = false;//need child
		public bool ScaleAnimation = false;//need child
		/// <summary>
		/// The first overload applies this to shows, and its hides reset delay to 0. The notify
		/// overloads set it only on the alpha tween, so position and scale keep whatever delay they
		/// last had.
		/// </summary>
		public float AnimationDelay = 0;

		//shaking
		public bool useShakeAnimation = false;
		public animationList animations;
	
		/// <summary>
		/// Used only by enableCollider, which walks every entry.
		/// </summary>
		public Collider[] colliderList;
                 		
		/// <summary>
		/// Off-screen start or end offsets on one axis; a slide runs between one of these and the
		/// zero position, so SlideFrom left moves from (-2000,0,0) to (0,0,0).
		/// </summary>
		private const float HIDE_LEFT = -2000;
		private const float HIDE_RIGHT = 2000;
		private const float HIDE_TOP = 2000;
		private const float HIDE_DOWN = -2000;

		/// <summary>
		/// The first child is what gets activated, deactivated and shaken, while the tweens are
		/// added to this object itself.
		/// </summary>
		private GameObject GUI;
		private TweenPosition tweenPosition;
		private TweenAlpha tweenAlpha;
		private TweenScale tweenScale;

		public bool startWithAnimation = false;
		private bool isVisible = false;

		void Awake(){

			// Needs at least one child.
			GUI =  transform.GetChild(0).gameObject;
			if (SlideFrom != SlideAnimation.none) {//animation Slide
				if(tweenPosition == null)
				{
					tweenPosition = gameObject.AddComponent<TweenPosition>();
				}					
					tweenPosition.from = Vector3.one*-1000;
					tweenPosition.to = Vector3.one*-1000;
					
					// With no SlideTo set, the panel leaves the way it came in.
					if (SlideTo == SlideAnimation.none) {
						SlideTo = SlideFrom;
					}
					if(disableWhenOfScreen)
					{	
						NGUITools.SetActive(GUI, false);
					}
				
			}

			if (Fade) {//animation Fade
				NGUITools.SetActive(GUI, false);
				if(tweenAlpha == null)
				{
					tweenAlpha = gameObject.AddComponent<TweenAlpha>();
				}
			}

			if (ScaleAnimation) {//animation scale
				NGUITools.SetActive(GUI, false);
				if(tweenScale == null)
				{
					tweenScale = gameObject.AddComponent<TweenScale>();
				}
			}
			
			// isVisible starts false, so this first show is never skipped.
			if(startWithAnimation){
				Animate(true);
			}
		}

		public void Animate(bool show, bool forceFastShow = false){

			// isVisible records the last request, not tween completion. A second call with the
			// same state is ignored, even while the opposite tween is still running.
			if(show == isVisible)
				return;
		
			isVisible = show;
			if (SlideFrom != SlideAnimation.none) {//animation Slide
				positionTween(show, forceFastShow);
			}

			if (Fade) {//animation Fade
				alphaTween(show, forceFastShow);
			}

			if (ScaleAnimation) {//animation scale
				scaleTween(show, forceFastShow);
			}
		}

		/// <summary>
		/// Each active tween gets the same receiver and method, so with two or three effects on,
		/// the method is called once per effect.
		/// </summary>
		public void Animate(bool show, GameObject notifyThis, string useThisMethod){
			
			if(show == isVisible)
				return;
			
			isVisible = show;
            if (SlideFrom != SlideAnimation.none) {//animation Slide
                positionTween(show, notifyThis, useThisMethod);
			}
			
			if (Fade) {//animation Fade
                alphaTween(show, notifyThis, useThisMethod);
			}
			
			if (ScaleAnimation) {//animation scale
                scaleTween(show, notifyThis, useThisMethod);
			}
		}
		/// <summary>
		/// Resets the tween, then sets from and to for the requested direction before playing
		/// forward, so each call starts from its off-screen or zero point rather than where a
		/// running tween had reached.
		/// </summary>
		private void positionTween(bool show, bool forceFastShow = false){
			if(tweenPosition == null)
			{
				tweenPosition = gameObject.AddComponent<TweenPosition>();
			}											

			tweenPosition.ResetToBeginning();	
			// A fast call leaves delay as the previous call set it.
			if (forceFastShow) {
				tweenPosition.duration = 0.01f;
			} else {		
						
				tweenPosition.duration = SlideDuration;
				tweenPosition.delay = AnimationDelay;	
			}
			if (show) {//ukaze sa

				if(GUI == null){
					GUI = transform.GetChild(0).gameObject;
				}
				
				NGUITools.SetActive(GUI, true);
				  
			
			
					tweenPosition.to = Vector3.zero;
			
				switch (SlideFrom) {				
				case SlideAnimation.top:
					tweenPosition.from = new Vector3(0,HIDE_TOP,0);
					break;
				case SlideAnimation.down:
					tweenPosition.from = new Vector3(0,HIDE_DOWN,0);	
					break;
				case SlideAnimation.left:
					tweenPosition.from = new Vector3(HIDE_LEFT,0,0);
					break;
				case SlideAnimation.right:
					tweenPosition.from = new Vector3(HIDE_RIGHT,0,0);
					break;				
				}
		
					// Only a slide-in chains the shake; alpha and scale chain it only when there
					// is no slide.
					if(useShakeAnimation){
					
						tweenPosition.eventReceiver	= gameObject;
						tweenPosition.callWhenFinished = "shakeAnimation";	
					} else {
						tweenPosition.eventReceiver	= null;
						tweenPosition.callWhenFinished = string.Empty;
					}			
			} else {//schova sa
						

					// Hiding starts at once, with no delay, from the shown position.
					tweenPosition.from = Vector3.zero;
					tweenPosition.delay = 0f;
				
				switch (SlideTo) {			
				case SlideAnimation.top:
					tweenPosition.to = new Vector3(0,HIDE_TOP,0);
					break;
				case SlideAnimation.down:
					tweenPosition.to = new Vector3(0,HIDE_DOWN,0);	
					break;
				case SlideAnimation.left:
					tweenPosition.to = new Vector3(HIDE_LEFT,0,0);
					break;
				case SlideAnimation.right:
					tweenPosition.to = new Vector3(HIDE_RIGHT,0,0);
					break;				
				}
				
				// disableNotify deactivates the child once it is off-screen; otherwise the child
				// stays active at the off-screen offset.
				if(disableWhenOfScreen){
					
					tweenPosition.eventReceiver	= gameObject;
					tweenPosition.callWhenFinished = "disableNotify";
				} else {
					tweenPosition.eventReceiver	= null;
					tweenPosition.callWhenFinished = string.Empty;
				}
			}

		tweenPosition.PlayForward();
		}
                
        /// <summary>
        /// Same slide as above, but with no fast option and no delay change. The caller's method is
        /// the finish callback for both show and hide, so nothing here deactivates the child.
        /// </summary>
        private void positionTween(bool show, GameObject notifyThis, string useThisMethod)
        {
            if (tweenPosition == null)
            {
                tweenPosition = gameObject.AddComponent<TweenPosition>();
            }

            tweenPosition.ResetToBeginning();
            tweenPosition.duration = SlideDuration;

            if (show)
            {//ukaze sa

                if (GUI == null)
                {
                    GUI = transform.GetChild(0).gameObject;
                }

                NGUITools.SetActive(GUI, true);

                tweenPosition.to = Vector3.zero;

                switch (SlideFrom)
                {
                    case SlideAnimation.top:
                        tweenPosition.from = new Vector3(0, HIDE_TOP, 0);
                        break;
                    case SlideAnimation.down:
                        tweenPosition.from = new Vector3(0, HIDE_DOWN, 0);
                        break;
                    case SlideAnimation.left:
                        tweenPosition.from = new Vector3(HIDE_LEFT, 0, 0);
                        break;
                    case SlideAnimation.right:
                        tweenPosition.from = new Vector3(HIDE_RIGHT, 0, 0);
                        break;
                }
                
                tweenPosition.eventReceiver = notifyThis;
                tweenPosition.callWhenFinished = useThisMethod;


            }
            else
            {//schova sa
                tweenPosition.from = Vector3.zero;
                switch (SlideTo)
                {
                    case SlideAnimation.top:
                        tweenPosition.to = new Vector3(0, HIDE_TOP, 0);
                        break;
                    case SlideAnimation.down:
                        tweenPosition.to = new Vector3(0, HIDE_DOWN, 0);
                        break;
                    case SlideAnimation.left:
                        tweenPosition.to = new Vector3(HIDE_LEFT, 0, 0);
                        break;
                    case SlideAnimation.right:
                        tweenPosition.to = new Vector3(HIDE_RIGHT, 0, 0);
                        break;
                }

                tweenPosition.eventReceiver = notifyThis;
                tweenPosition.callWhenFinished = useThisMethod;

            }
            tweenPosition.PlayForward();
        }

        /// <summary>
        /// The child is activated for hides too, since it must be visible while fading out;
        /// disableNotify can turn it off at the end.
        /// </summary>
        private void alphaTween(bool show, bool forceFastShow = false) {
			if(tweenAlpha == null)
			{
				tweenAlpha = gameObject.AddComponent<TweenAlpha>();
			}			
				
			tweenAlpha.ResetToBeginning();

			if (forceFastShow) {
				tweenAlpha.duration = 0.01f;
			} else {
			tweenAlpha.duration = FadeDuration;
			tweenAlpha.delay = AnimationDelay;	
			}

			if(GUI == null){
				GUI = transform.GetChild(0).gameObject;
			}			
			NGUITools.SetActive(GUI, true);
			
			if (show) {
				tweenAlpha.from = 0;
				tweenAlpha.to = 1;
				// Checks SlideFrom so a panel that both slides and fades shakes once, when the
				// slide finishes.
				if (useShakeAnimation && SlideFrom == SlideAnimation.none) {
					tweenAlpha.eventReceiver = gameObject;
					tweenAlpha.callWhenFinished = "shakeAnimation";	
				} else {
					tweenAlpha.eventReceiver	= null;
					tweenAlpha.callWhenFinished = string.Empty;
				}
			} else {
				tweenAlpha.from = 1;
				tweenAlpha.to = 0;
				tweenAlpha.delay = 0f;
				if(disableWhenOfScreen){
					
					tweenAlpha.eventReceiver	= gameObject;
					tweenAlpha.callWhenFinished = "disableNotify";
				} else {
					tweenAlpha.eventReceiver	= null;
					tweenAlpha.callWhenFinished = string.Empty;
				}
			}
			tweenAlpha.PlayForward();		
		}
                
        /// <summary>
        /// Uses FadeDuration and AnimationDelay for both show and hide, and activates the child
        /// either way.
        /// </summary>
        private void alphaTween(bool show, GameObject notifyThis, string useThisMethod)
        {
            if (tweenAlpha == null)
            {
                tweenAlpha = gameObject.AddComponent<TweenAlpha>();
            }

            tweenAlpha.ResetToBeginning();
            tweenAlpha.duration = FadeDuration;
            tweenAlpha.delay = AnimationDelay;
            
            if (GUI == null)
            {
                GUI = transform.GetChild(0).gameObject;
            }
            NGUITools.SetActive(GUI, true);

            if (show)
            {
                tweenAlpha.from = 0;
                tweenAlpha.to = 1;
                tweenAlpha.eventReceiver = notifyThis;
                tweenAlpha.callWhenFinished = useThisMethod;
            }
            else
            {
                tweenAlpha.from = 1;
                tweenAlpha.to = 0;

                tweenAlpha.eventReceiver = notifyThis;
                tweenAlpha.callWhenFinished = useThisMethod;
            }
            tweenAlpha.PlayForward();
        }

		/// <summary>
		/// Before playing, show sets this object's scale to zero and hide sets it to one, so the
		/// panel is at the tween's starting size when it begins.
		/// </summary>
		private void scaleTween(bool show, bool forceFastShow = false){

			if(tweenScale == null)
			{
				tweenScale = gameObject.AddComponent<TweenScale>();
			}			
			
			tweenScale.ResetToBeginning();
			if (forceFastShow) {
				tweenScale.duration = 0.01f;
			} else {
				tweenScale.duration = ScaleDuration;
				tweenScale.delay = AnimationDelay;	
			}
			
			if(GUI == null){
				GUI = transform.GetChild(0).gameObject;
			}			
			NGUITools.SetActive(GUI, true);
			
			if (show) {
				tweenScale.from = Vector3.zero;
				tweenScale.to = Vector3.one;
				// With both Fade and ScaleAnimation on and no slide, shakeAnimation is called when
				// each of the two tweens finishes.
				if (useShakeAnimation && SlideFrom == SlideAnimation.none) {
					tweenScale.eventReceiver	= gameObject;
					tweenScale.callWhenFinished = "shakeAnimation";	
				} else {
					tweenScale.eventReceiver	= null;
					tweenScale.callWhenFinished = string.Empty;
				}
				tweenScale.transform.localScale = Vector3.zero;
			} else {
				tweenScale.from = Vector3.one;
				tweenScale.to = Vector3.zero;
				tweenScale.delay = 0f;
				// Hides always take 0.1 seconds, overriding both ScaleDuration and a fast call's
				// 0.01.
				tweenScale.duration = 0.1f;
				if(disableWhenOfScreen){					
					tweenScale.eventReceiver	= gameObject;
					tweenScale.callWhenFinished = "disableNotify";
				} else {
					tweenScale.eventReceiver	= null;
					tweenScale.callWhenFinished = string.Empty;
				}
				tweenScale.transform.localScale = Vector3.one;
			}
			tweenScale.PlayForward();					
		}
        
        /// <summary>
        /// Like the version above, but uses ScaleDuration for both show and hide, sets no delay and
        /// leaves localScale as it is.
        /// </summary>
        private void scaleTween(bool show, GameObject notifyThis, string useThisMethod)
        {
            if (tweenScale == null)
            {
                tweenScale = gameObject.AddComponent<TweenScale>();
            }

            tweenScale.ResetToBeginning();

            tweenScale.duration = ScaleDuration;

            if (GUI == null)
            {
                GUI = transform.GetChild(0).gameObject;
            }
            NGUITools.SetActive(GUI, true);

            if (show)
            {
                tweenScale.from = Vector3.zero;
                tweenScale.to = Vector3.one;
                tweenScale.eventReceiver = notifyThis;
                tweenScale.callWhenFinished = useThisMethod;
            }
            else
            {
                tweenScale.from = Vector3.one;
                tweenScale.to = Vector3.zero;

                tweenScale.eventReceiver = notifyThis;
                tweenScale.callWhenFinished = useThisMethod;
            }
            tweenScale.PlayForward();
        }


		/// <summary>
		/// Public so tweens can call it by name as a finish callback; it leaves this object active,
		/// so the panel can be shown again.
		/// </summary>
		public void disableNotify(){
			NGUITools.SetActive(GUI, false);
		}
		/// <summary>
		/// Uses the child's Animation, adding one if absent. It registers the clip for the slide
		/// direction, or shakeScale when there is no slide, under the name "shake", then makes it
		/// the default clip before playing.
		/// </summary>
		public void shakeAnimation(){			
			Animation anim;
			if (GUI.GetComponent<Animation>()) {
				anim = GUI.GetComponent<Animation>();
			} else {
				anim = GUI.AddComponent<Animation>();
			}

			if (SlideFrom == SlideAnimation.none) {//scale animation
				anim.AddClip(animations.shakeScale, "shake");						
			} else {//position anim
				switch (SlideFrom) {				
				case SlideAnimation.top:				
					anim.AddClip(animations.shakeTop, "shake");					
					break;
				case SlideAnimation.down:
					anim.AddClip(animations.shakeDown, "shake");
					break;
				case SlideAnimation.left:
					anim.AddClip(animations.shakeLeft, "shake");
					break;
				case SlideAnimation.right:				
					anim.AddClip(animations.shakeRight, "shake");
					break;				
				}
			}
					
			anim.clip = anim.GetClip("shake");
			anim.Play("shake");
		}
		/// <summary>
		/// Sets enabled on every collider in colliderList; an empty list does nothing.
		/// </summary>
		public void enableCollider(bool enable){
			
			for(int i=0, imax = colliderList.Length; i<imax; i++){
			
				colliderList[i].enabled = enable;
			}	
		}
	}
