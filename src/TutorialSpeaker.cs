/*
 * Pops up a tutorial speaker. Start places the speaker sprite low and shrinks the dialog bubble to
 * zero. Update then raises the speaker to its target height, grows the bubble until its x scale
 * reaches the saved magnitude, and finally activates the text.
 */
using UnityEngine;

public class TutorialSpeaker : MonoBehaviour {
		
		public SpriteRenderer speaker;
		public Transform dialogBubble;
		public GUIText dialogText;
	
		private string mMessage;
		
		private bool animSpeaker;
		private bool animDialogBubble;
		private float speakerFinalY;
		private Vector3 dialogFinalScale;
	
		public string message {
				get { return mMessage; }
				// Setting message writes the text at once, so dialogText must already be assigned;
				// TutorialSceneController sets it right after instantiation, before Start runs.
				set { mMessage = value; dialogText.text = mMessage; }
		}
		
		void Start () {
				Vector3 speakerStartPosition = 
						Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 1.0f));
				speakerStartPosition.x = speakerStartPosition.x - speaker.sprite.bounds.size.x;
				// The viewport top's y is negated and lowered by half the sprite height; the
				// target y is two sprite heights above this start.
				speakerStartPosition.y = -speakerStartPosition.y - speaker.sprite.bounds.extents.y;
				speakerFinalY = speakerStartPosition.y + speaker.sprite.bounds.size.y * 2.0f;
				speaker.transform.position = speakerStartPosition;
				
				dialogFinalScale = dialogBubble.localScale;
				dialogBubble.localScale = Vector3.zero;
				
				startPopUpAnim();
		}
		
		void Update () {
				if (animSpeaker) {
						if (speaker.transform.position.y < speakerFinalY) {
								Vector3 posTemp = speaker.transform.position;
								// Lerp(0, 30, dt) equals 30*dt for dt up to 1, so the speaker
								// rises about 30 units per second, for example 0.5 per frame at 60
								// fps.
								float distanceLerpStep = Mathf.Lerp(0, 30.0f, Time.deltaTime);
								posTemp.y += distanceLerpStep;
								speaker.transform.position = posTemp;
						} else {
								animSpeaker = false;
								animDialogBubble = true;
						}
				}
				
				if (animDialogBubble) {
						if (Mathf.Abs (dialogBubble.localScale.x) < 
								Mathf.Abs (dialogFinalScale.x)) {
								Vector3 scaleTemp = dialogBubble.localScale;
								float scaleLerpStep = Mathf.Lerp(0.0f, 5.0f, Time.deltaTime);
								// Each frame, x drops and y and z grow by 5*dt; x is clamped at
								// -0.8 and y at 0.8, and growth stops once |x| reaches the saved
								// final |x|.
								scaleTemp.x -= scaleLerpStep;
								scaleTemp.y += scaleLerpStep;
								scaleTemp.z += scaleLerpStep;
								scaleTemp.x = Mathf.Max(-0.8f, scaleTemp.x);
								scaleTemp.y = Mathf.Min(0.8f, scaleTemp.y);
								dialogBubble.localScale = scaleTemp;
						} else {
								animDialogBubble = false;
								dialogText.gameObject.SetActive(true);
						}
				}
		}
		
		private void startPopUpAnim() {
				animSpeaker = true;
		}
}
