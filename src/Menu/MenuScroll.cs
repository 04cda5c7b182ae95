/*
 * Base behaviour for vertical scrolling menus. The "Scroll" child holds the rows and is moved on y
 * by DoScroll each frame. Input only sets up a pending move: a press on an arrow (CheckScroll), a
 * swipe on the background (CheckSwipeScroll) or InitScroll's opening move. Each stores a direction
 * in scrollStat, a remaining distance in scrollValue and a speed in scrollLength. In Update,
 * touches on the arrows or the back button take precedence over swipes. Subclasses set btnCount,
 * btnHeight and scrollHeight in their own Start before calling SetButtonSize.
 */
using UnityEngine;

namespace Menu {
	public class MenuScroll : MonoBehaviour {
		protected Transform menuBase;
		private Transform scrollUp;
		private Transform scrollDown;
		protected Transform scroll;
		private Transform background;
		
		protected Transform btnPrevious;
		
		private SCROLL_STAT scrollStat;
		private float scrollValue;
		private float swipeY;
		
		protected int btnCount = 20;
		protected float btnHeight = 0.2f;
		protected float btnMargin = 0.05f;
		protected float scrollHeight = 3.3f;
		protected float btnZ = 2f;
		/// <summary>
		/// Distance that one arrow press scrolls.
		/// </summary>
		private float scrollRange = 0.25f;
		private float scrollLength = 1f;
		
		protected string previosShow = "ShowMain";
		
		private enum SCROLL_STAT{
			NONE = 0,
			UP,
			DOWN
		};
		
		void Awake(){
			Init();
		}
		
		protected void Init() {
			GrUtil.Init();
			menuBase = transform.Find("/MenuBase");
			scroll = transform.FindChild("Scroll");
			scrollUp = transform.FindChild("ScrollUp");
			scrollDown = transform.FindChild("ScrollDown");
			btnPrevious = transform.FindChild("ButtonPrevious");
			background = transform.FindChild("background");
			
			background.guiTexture.pixelInset = new Rect(-0.25f * Screen.width, -0.5f * Screen.height, 0.5f * Screen.width, Screen.height);
		}
		
		// Use this for initialization
		void Start () {
			SetButtonSize();
		}
		
		protected void SetButtonSize () {
			// The arrows and the back button share one size, 6% by 12% of the screen width,
			// centred on each transform. On a 1280-pixel-wide screen that is 76.8 by 153.6 pixels.
			float w = Screen.width * 0.06f;
			float h = Screen.width * 0.12f;
			float x = -0.5f * w;
			float y = -0.5f * h;
			scrollUp.guiTexture.pixelInset = new Rect(x, y, w, h);
			scrollDown.guiTexture.pixelInset = new Rect(x, y, w, h);
			btnPrevious.guiTexture.pixelInset = new Rect(x, y, w, h);
		}		
		
		private void DoneScroll () {
			scrollValue  = 0f;
			scrollStat = SCROLL_STAT.NONE;
		}
		
		/// <summary>
		/// Moves the content scrollLength units per second until scrollValue is used up. It stops
		/// at y = 1 going up and at -(scrollHeight - 1) going down; 20 rows of 0.2 give -3.
		/// </summary>
		protected void DoScroll () {
			if (scrollStat != SCROLL_STAT.NONE){
				float length = scrollLength * Time.deltaTime;
				// The step is cut to what is left. At scrollLength 1 and a delta time of 0.016, a
				// remaining 0.01 moves only 0.01.
				if (length - scrollValue > 0f){
					length = scrollValue;
				}
				
				if (scrollStat == SCROLL_STAT.UP){
					// The bound is checked before moving, so one step can pass y = 1 and is
					// snapped back on the next frame.
					if (scroll.position.y >= 1f){
						scroll.position = new Vector3(scroll.position.x, 1f, scroll.position.z);
						DoneScroll();
						return;
					}
					else {					
						scroll.Translate(0f, length, 0f);
					}
				}
				else if (scrollStat == SCROLL_STAT.DOWN){
					if (scroll.position.y <= -1f * (scrollHeight - 1f)){
						scroll.position = new Vector3(scroll.position.x, -1f * (scrollHeight - 1f), scroll.position.z);
						DoneScroll();
						return;
					}
					else {
						scroll.Translate(0f, -1f * length, 0f);
					}
				}
				if (scrollValue > 0f){
					scrollValue -= length;
				}
				if (scrollValue <= 0f){
					DoneScroll();
				}
			}
		}
		
		protected void InitScroll(float sv){
			// Ignored while a move is in progress.
			if (scrollStat == SCROLL_STAT.NONE){
				scrollValue = sv;
				scrollLength = 1f;
				scrollStat = SCROLL_STAT.UP;
			}
		}
		
		private void CheckScroll(float length){
			if (scrollStat == SCROLL_STAT.NONE){
				scrollValue = scrollRange;
				scrollLength = length;
				// The ScrollUp button sets DOWN, which moves the content toward negative y. The
				// ScrollDown button sets UP.
				if (scrollUp.guiTexture.HitTest(Input.GetTouch(0).position)){
					scrollStat = SCROLL_STAT.DOWN;
				}
				else if (scrollDown.guiTexture.HitTest(Input.GetTouch(0).position)){
					scrollStat = SCROLL_STAT.UP;
				}			
			}
		}
		
		protected void OnShowEvent () {
		}
		
		protected virtual void OnPreviousEvent() {
		}
		
		protected bool UpdateScroll (){
			if (Input.touchCount > 0){
				// くるくる
				if (scrollUp.guiTexture.HitTest(Input.GetTouch(0).position) || 
						scrollDown.guiTexture.HitTest(Input.GetTouch(0).position) || 
						btnPrevious.guiTexture.HitTest(Input.GetTouch(0).position)){
					// Began starts a 0.25 move at speed 0.6, and a held finger starts another at
					// speed 1 once the previous move ends. Release slows a running move to 0.3,
					// and a release over the back button sends OutAndShow with previosShow before
					// OnPreviousEvent runs. Any touch over these three buttons returns true, which
					// skips swiping.
					switch (Input.GetTouch(0).phase) {
						case TouchPhase.Began:
							CheckScroll(0.6f);
							break;
						case TouchPhase.Stationary:
							CheckScroll(1f);
							break;
						case TouchPhase.Ended:
							if (scrollStat != SCROLL_STAT.NONE){
								scrollLength = 0.3f;
							}
							if (btnPrevious.guiTexture.HitTest(Input.GetTouch(0).position)){
								menuBase.SendMessage("OutAndShow", previosShow);
								OnPreviousEvent();
							}
							break;
					}
					return true;
				}
			}
			return false;
		}
		
		private void CheckSwipeScroll (float v) {
			// Distance is measured from the last recorded finger y only when the finger pauses or
			// lifts. A finger moving down gives DOWN. The amount is the fraction of screen height
			// moved plus v, with v dropped under 10%. On a 1000-pixel screen, a 200-pixel upward
			// move released gives 0.2 + 0.25 = 0.45. The amount is added to a move in the same
			// direction and replaces one in the other direction.
			float moveY = Input.GetTouch(0).position.y - swipeY;
			if (moveY != 0f){
				scrollLength = 1.5f;
				var priviousStat = scrollStat;
				scrollStat = (moveY < 0f) ? SCROLL_STAT.DOWN : SCROLL_STAT.UP;				
				var absSwipeValue = Mathf.Abs(moveY) / Screen.height;
				if (absSwipeValue < 0.1f){
					v = 0f;
				}
				if (scrollStat == SCROLL_STAT.NONE || scrollStat == priviousStat){
					scrollValue += (absSwipeValue + v);
				}
				else {
					scrollValue = absSwipeValue + v;
				}
				// The next measurement starts from this point, so a move is counted only once.
				swipeY = Input.GetTouch(0).position.y;
			}
		}
		
		protected void SwipeScroll () {
			if (Input.touchCount > 0){
				if (background.guiTexture.HitTest(Input.GetTouch(0).position)){
					switch (Input.GetTouch(0).phase) {
						case TouchPhase.Began:
							swipeY = Input.GetTouch(0).position.y;
							break;
						case TouchPhase.Stationary:
							CheckSwipeScroll(0f);
							break;
						case TouchPhase.Ended:
							CheckSwipeScroll(0.25f);
							break;
					}
				}
			}
		}

		// Update is called once per frame
		void Update () {
			// Only one input path sets up a move per frame. DoScroll then runs every frame,
			// whether or not there was a touch.
			if (!UpdateScroll()){
				SwipeScroll();
			}
			
			DoScroll();
		}
	}
}
