/*
 * Runs the main menu scene. It keeps one GUI layer on screen at a time by moving layer transforms
 * along x and switching the main camera's culling mask. It also shows a shared left-hand text
 * panel, plays menu sounds, and turns the player model back toward its start point when it wanders
 * off. Buttons and other objects reach it through SendMessage by method name, so private methods
 * such as ShowMain, SetRankingData and SoundLocked are real entry points, and renaming one breaks
 * its callers without any compile error. A switch runs in two steps: OutAndShow slides the current
 * layer out, then the named Show method parks every layer and slides the chosen one in.
 */
using UnityEngine;

namespace Menu
{
	public class Base : MonoBehaviour {
		// scene-loading process
		public Transform loading;

		// menu layers
		private Transform left, right;
		/// <summary>
		/// Single label shared by all layers; the Update*LeftText methods rewrite it whenever the
		/// visible layer changes.
		/// </summary>
		private Transform leftText;
		private Transform menuMain;
		private Transform menuPlay;
		private Transform menuStage;
		private Transform menuRecord;
		private Transform menuRecordRanking;
		private Transform menuShop;
		private Transform inputUsername;
		private Transform btnSetting;
		private Transform player;
		private Animator playerAnimator;
		private Transform paymentBase;
		/// <summary>
		/// Height of the player at Start; TriggerSelect puts the player back at this y after each
		/// select animation.
		/// </summary>
		private float playerY;
		
		// variables for layer control
		private SLIDE_MODE slideMode;
		/// <summary>
		/// Once set by Escape, Update skips all further sliding and player movement.
		/// </summary>
		private bool quitApplication;
		/// <summary>
		/// Only read to block the Escape handling while the shop is open.
		/// </summary>
		private MENUS showingMenu;
		/// <summary>
		/// Picks which transform Update slides, and its value is also used as a Unity layer index
		/// for the culling-mask bits.
		/// </summary>
		private LAYER_ID layer = LAYER_ID.MENU_Main;
		private float playerDistance;
		/// <summary>
		/// Keeps the player turning back until it is within 1 unit of basePos, even though turning
		/// only starts beyond 10 units.
		/// </summary>
		private bool playerWalk;
		
		// sound
		private AudioSource audioSrc;
		private AudioClip audioSlide;
		private AudioClip audioLoading;
		private AudioClip audioLocked;
		
		// left texts of the menu layers
		private string shopTxt = string.Empty;
		/// <summary>
		/// Filled by SetLeftText during Start, before the first ShowMain displays it.
		/// </summary>
		private string mainTxt = string.Empty;
		private string stageTxt = "select a stage [A] start A - 1 !";
		private string recordTxt = "select a stage and check the Ranking";
		private string rankingTxt = "Ranking";
		private string settingTxt = "Setting" + System.Environment.NewLine +
									"player name : 3 <= length <= 12";
		private bool sound = true;
		
		// resting position of a menu layer
		private Vector3 defPosition = new Vector3(0.75f, 0.5f, 1);
		
		// player	
		private float basePlayerX = 9;
		/// <summary>
		/// Set in Start to the player's spawn point, which is the target UpdatePlayer steers back
		/// to.
		/// </summary>
		private Vector3 basePos = Vector3.zero;
		
		// menu : MAIN, SHOP, STAGE, RECORD
		private enum MENUS { MAIN, SHOP, STAGE, RECORD }
		
		// menu : NONE, SLIDING, SLIDE_OUT
		private enum SLIDE_MODE { NONE, SLIDING, SLIDE_OUT }
		
		/// <summary>
		/// GrUtil and GrUser are initialised here, before Start, because Start and SetNextPlay read
		/// fonts and saved stage values from them.
		/// </summary>
		private void Awake() {
			GrUtil.Init();
			GrUser.Init();
			
			SetAudio();
			
			// A leading "/" looks up root objects by name, so these layers must stay at the scene
			// root.
			paymentBase = transform.Find("/PaymentBase");
			menuPlay = transform.Find("/MenuPlay");
			menuStage = transform.Find("/MenuStage");
			menuRecord = transform.Find("/MenuRecord");
			menuRecordRanking = transform.Find("/MenuRecordRanking");
			menuShop = transform.Find("/MenuShop");
			inputUsername = transform.Find("/InputUserName");
			btnSetting = transform.FindChild("ButtonSetting");
		}
		
		/**
		 * 1. plus stage
		 * 2. set play stage.
		 * 3. refresh text.
		 */
		private void SetNextPlay() {
			Transform playText = transform.Find("/MenuMain/ButtonPlay/Text");
			
			int s_cur = GrUser.Get<int>("r_stage_sub");
			int s_main = GrUser.Get<int>("r_stage");
			GrUser.RESULT_TYPE result = GrUser.GetResult();
			
			// A win moves to the next sub stage, and after sub 4 to the next main stage at sub 1,
			// e.g. 3-2 → 3-3 and 3-4 → 4-1. At main 20 a win on sub 4 changes nothing, so 20-4 is
			// played again.
			if (result == GrUser.RESULT_TYPE.WIN) {
				if (s_cur == 4) {
					if (s_main < 20) {
						s_main++;
						s_cur = 1;
					}
				} else {
					s_cur++;
				}
			} else if (result == GrUser.RESULT_TYPE.LOSE) {
				// A loss keeps the main stage and restarts it at sub 1, e.g. 5-3 → 5-1.
				if (s_cur != 1) {
					s_cur = 1;
				}
			}
			
			// Stored values of 0 become 1, so a player with no saved progress starts at 1-1.
			if (s_main == 0) {
				s_main = 1;
			}
			
			if (s_cur == 0) {
				s_cur = 1;
			}
			
			GrUser.StartStage(s_main, s_cur);
			
			// The stage id is wrapped in a size tag so that it uses GrUtil.font40.
			playText.guiText.text = " Play <size=" + GrUtil.font40 + ">Stage " + 
										GrUser.GetCurrentStageId() + "</size>";
		}
		
		/// <summary>
		/// SetLeftText reads the stored result and stage values before SetNextPlay passes the next
		/// stage to StartStage.
		/// </summary>
		private void InitMenuMain() {
			menuMain = transform.Find("/MenuMain");
			leftText = transform.FindChild("LeftText");
			leftText.guiText.fontSize = GrUtil.font40;
			SetLeftText();
			SetNextPlay();
		}
		
		/// <summary>
		/// Each Update*LeftText method stores its text so that the matching Show method can show it
		/// again later through UpdateLeftText.
		/// </summary>
		private void UpdateShopLeftText(string str) {
			shopTxt = str;
			UpdateLeftText(str);
		}
		private void UpdateMainLeftText(string str) {
			mainTxt = str;
			UpdateLeftText(mainTxt);
		}

		private void UpdateStageLeftText(string str) {
			stageTxt = str;
			UpdateLeftText(stageTxt);
		}

		private void UpdateRecordLeftText(string str) {
			recordTxt = str;
			UpdateLeftText(recordTxt);
		}

		/// <summary>
		/// A null argument keeps the stored ranking text, which is how ShowRecordRanking shows
		/// whatever SetRankingData last stored.
		/// </summary>
		private void UpdateRankingLeftText(string str) {
			if (str != null) {
				rankingTxt = str;
			}
			UpdateLeftText(rankingTxt);
		}

		private void UpdateSettingLeftText(string str) {
			if (str != null) {
				settingTxt = str;
			}
			UpdateLeftText(settingTxt);
		}

		/// <summary>
		/// Every panel text gets the "Lost Knight" title line prepended.
		/// </summary>
		private void UpdateLeftText(string str) {
			string txt = "Lost Knight" + System.Environment.NewLine;
			txt += str;
			leftText.guiText.text = txt;
		}
		
		/// <summary>
		/// With no stored result it shows a greeting. Otherwise it shows win or lose for the stored
		/// stage, e.g. "Last Result : Win stage 3-2", then the points lines.
		/// </summary>
		private void SetLeftText() {
			string txt = string.Empty;
			GrUser.RESULT_TYPE result = GrUser.GetResult();
			
			if (result == GrUser.RESULT_TYPE.NONE) {
				txt = "Are you a Lost Knight ?" + System.Environment.NewLine;
				txt += "Let's get a Key for opening a new stage !";
			} else {
				int main = GrUser.Get<int>("r_stage");
				int sub = GrUser.Get<int>("r_stage_sub");
				
				switch(result) {
					case GrUser.RESULT_TYPE.LOSE:
						txt += "Last Result : Lose stage " + 
									main + "-" + sub + 
									System.Environment.NewLine;
						break;

					case GrUser.RESULT_TYPE.WIN:
						txt += "Last Result : Win stage " + 
									main + "-" + sub + 
									System.Environment.NewLine;
						break;
				}
				txt += "last stage : " + GrUser.Get<int>("r_point") + System.Environment.NewLine;
				txt += "all : " + GrUser.PointAll;
			}

			UpdateMainLeftText(txt);
		}
		
		private void CheckSound() {
			// Sound is enabled only when SoundSwitch returns exactly 1.
			sound = GrUser.SoundSwitch() == 1 ? true : false;
		}
		
		/// <summary>
		/// Puts the player at a random point on a circle of radius 18 (324 = 18²) around the origin
		/// and aims the camera at it.
		/// </summary>
		private void Start() {
			Time.timeScale = 1;
			player = transform.Find("/Player");
			
			// Both bounds are ints, so x is an integer from -18 to 17. For example, x = 0 gives z
			// = 18, and x = -18 gives z = 0.
			float x = Random.Range(-18, 18);
			
			float sumx = 324 - (x*x);
			float z = Mathf.Sqrt(sumx);
			
			// Only 51–99 pass this check, so z is flipped with a 49% chance.
			if (Random.Range(0, 100) > 50) z *= -1;
			
			playerY = player.position.y;
			player.position = new Vector3(x, player.position.y, z);
			
			// The camera looks at the player point, then turns 20° about y, which moves the player
			// off the centre of the view.
			Camera.main.transform.LookAt(new Vector3(x, 1, z));
			Camera.main.transform.Rotate(0, 20, 0);

			// After this basePlayerX equals basePos.x, which is the condition UpdatePlayer checks
			// before it does anything.
			basePlayerX = player.position.x;
			basePos = new Vector3(x, player.position.y, z);
			
			playerAnimator = player.GetComponent<Animator>();
			InitMenuMain();
			CheckSound();
			
			ShowMain();
		}
		
		
		/// <summary>
		/// Name of the Show method that Update calls by SendMessage once the current layer has
		/// finished sliding out.
		/// </summary>
		private string slideInCallback = "ShowMain";
		/// <summary>
		/// In SLIDE_OUT the current layer moves left until it is off screen, then the stored Show
		/// method runs. That method parks the layers at x = 1.5 and sets SLIDING, and the new layer
		/// moves left until it reaches its resting x of 0.75.
		/// </summary>
		private void Update() {
			if (!quitApplication) {
				if (slideMode == SLIDE_MODE.SLIDE_OUT) {
					Transform newLayer = menuMain;
					
					// MENU_Play and Loading have no case here, so for them menuMain is the layer
					// that moves.
					switch (layer) {
						case LAYER_ID.MENU_Main:
							newLayer = menuMain;
							break;
						
						case LAYER_ID.MENU_Stage:
							newLayer = menuStage;
							break;
						
						case LAYER_ID.MENU_Record:
							newLayer = menuRecord;
							break;
							
						case LAYER_ID.MENU_Record_Ranking:
							newLayer = menuRecordRanking;
							break;

						case LAYER_ID.MENU_Shop:
							newLayer = menuShop;
							break;
					}
					
					// At 2 units per second, going from 0.75 to below -0.25 takes about 0.5 s.
					newLayer.Translate(-2 * Time.deltaTime, 0, 0);
					
					if (newLayer.position.x < -0.25f) {
						slideMode = SLIDE_MODE.NONE;
						// The mode is reset before the callback, because the Show method sets
						// SLIDING itself.
						SendMessage(slideInCallback);
					}
				} else if (slideMode == SLIDE_MODE.SLIDING) {
					Transform newLayer = menuMain;
					
					switch (layer) {
						case LAYER_ID.MENU_Main:
							newLayer = menuMain;
							break;
						
						case LAYER_ID.MENU_Stage:
							newLayer = menuStage;
							break;
						
						case LAYER_ID.MENU_Record:
							newLayer = menuRecord;
							break;
							
						case LAYER_ID.MENU_Record_Ranking:
							newLayer = menuRecordRanking;
							break;
							
						case LAYER_ID.MENU_Shop:
							newLayer = menuShop;
							break;
					}
					
					// Going from the parked x of 1.5 to 0.75 at 1.5 units per second takes about
					// 0.5 s.
					newLayer.Translate(-1.5f * Time.deltaTime, 0, 0);
					
					if (newLayer.position.x <= 0.75f) {
						// Snapping to defPosition removes the overshoot from the last frame's
						// step.
						newLayer.position = defPosition;
						slideMode = SLIDE_MODE.NONE;
					}
				} else {
					// Escape is only handled when no slide is running, and never in the shop.
					if (showingMenu != MENUS.SHOP) {
						if (Input.GetKeyUp(KeyCode.Escape)) {
							quitApplication = true;
							paymentBase.SendMessage("ShowInterstitial", true);
							return;
						}
					}
				}
				
				// The player is updated during slides as well as while idle.
				UpdatePlayer();
			}
		}
		
		// player UPDATE
		private void UpdatePlayer() {
			if (basePos.x == basePlayerX) {
				playerDistance = Vector3.Distance(player.position, basePos);
				
				// Example: turning starts at a distance of 10.5, continues at 5, and stops only
				// once the distance falls below 1.
				if (playerDistance > 10 || playerWalk) {
					if (playerWalk) {
						if (playerDistance < 1) playerWalk = false;
					} else {
						playerWalk = true;
					}
		
					// Each frame the player turns 5% of the remaining angle toward basePos.
					player.rotation = Quaternion.Slerp(
						player.rotation,
						Quaternion.LookRotation(basePos - player.position), 0.05f);
				}

				// The animator gets the current distance every frame, whether or not the player is
				// turning.
				playerAnimator.SetFloat("Distance", playerDistance);
			}
		}
		
		/// <summary>
		/// Parks every menu layer at x = 1.5, to the right of its resting x of 0.75, where the next
		/// slide-in starts. The input form and the loading layer are moved twice as far, to (3, 1,
		/// 2).
		/// </summary>
		private void OutLayers() {
			Vector3 vect = new Vector3(1.5f, 0.5f, 1);
			menuMain.position = vect;
			menuPlay.position = vect;
			menuStage.position = vect;
			menuRecord.position = vect;
			menuRecordRanking.position = vect;
			menuShop.position = vect;
			
			if (inputUsername != null) {
				inputUsername.position = vect * 2;
			}
			loading.position = vect * 2;
			
			// Every Show method that calls OutLayers brings the settings button back; ShowLoading
			// hides it again right after.
			btnSetting.SendMessage("Show");
		}
		
		/// <summary>
		/// The sound plays when the current layer starts leaving, and the Show method plays it
		/// again when the new layer starts.
		/// </summary>
		private void OutAndShow(string showCallback) {
			SoundSlide();
			slideInCallback = showCallback;
			slideMode = SLIDE_MODE.SLIDE_OUT;
		}
		
		private void OutAndShowStage() {
			OutAndShow("ShowStage");
		}
		
		private void OutAndShowRecord() {
			OutAndShow("ShowRecord");
		}

		private void OutAndShowRecordRanking() {
			OutAndShow("ShowRecordRanking");
		}
		
		private void OutAndShowShop() {
			OutAndShow("ShowShop");
		}
		
		/// <summary>
		/// About 49% of calls use Select2 and the rest use Select.
		/// </summary>
		private void TriggerSelect() {
			if (Random.Range(0, 100) > 50) {
				playerAnimator.SetTrigger("Select2");
			} else {	
				playerAnimator.SetTrigger("Select");
			}
			
			player.position = new Vector3(player.position.x, playerY, player.position.z);
		}
		
		/// <summary>
		/// The Show methods share one pattern: record the menu, park the layers, set the panel
		/// text, then let only the new layer's bit through the camera mask and start SLIDING.
		/// </summary>
		private void ShowMain() {
			paymentBase.SendMessage("ShowAds");
			showingMenu = MENUS.MAIN;
			SoundSlide();
			TriggerSelect();
			OutLayers();
			UpdateLeftText(mainTxt);
			layer = LAYER_ID.MENU_Main;
			
			// Setting this layer's bit and clearing the other menu bits makes the camera render
			// only the main menu among these layers.
			Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Main;
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
			slideMode = SLIDE_MODE.SLIDING;
		}
		
		private void ShowStage() {
			showingMenu = MENUS.STAGE;
			SoundSlide();
			TriggerSelect();
			OutLayers();
			UpdateLeftText(stageTxt);
			layer = LAYER_ID.MENU_Stage;
			
			Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Stage;
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Main);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
			slideMode = SLIDE_MODE.SLIDING;
		}
		
		/// <summary>
		/// Only the camera mask changes here. The layers are not moved and no slide starts.
		/// </summary>
		private void ShowPlay() {
			SoundSlide();
			layer = LAYER_ID.MENU_Play;

			Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Play;
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Main);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
		}
		
		private void ShowRecord() {
			showingMenu = MENUS.RECORD;
			menuRecord.SendMessage("UpdateRecords");
			SoundSlide();
			TriggerSelect();
			OutLayers();
			UpdateLeftText(recordTxt);
			layer = LAYER_ID.MENU_Record;

			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Main);
			Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Record;
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
			slideMode = SLIDE_MODE.SLIDING;
		}

		private void ShowRecordRanking() {
			// The ranking view counts as RECORD, so Escape still works there.
			showingMenu = MENUS.RECORD;
			SoundSlide();
			TriggerSelect();
			OutLayers();
			UpdateRankingLeftText(null);
			layer = LAYER_ID.MENU_Record_Ranking;
			
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Main);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
			Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Record_Ranking;
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
			slideMode = SLIDE_MODE.SLIDING;
		}

		private void ShowShop() {
			showingMenu = MENUS.SHOP;
			SoundSlide();
			TriggerSelect();
			OutLayers();
			UpdateLeftText(shopTxt);
			// Ads are hidden only for the shop; ShowMain asks for them again.
			paymentBase.SendMessage("HideAds");
			layer = LAYER_ID.MENU_Shop;
			
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Main);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
			Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Shop;
			slideMode = SLIDE_MODE.SLIDING;

			// The shop gets this message after its slide-in has already been started.
			menuShop.SendMessage("OnShowEvent");
		}
		
		private void Loading2Shop() {
			ShowShop();
		}

		/// <summary>
		/// Closing the name form always returns to the main menu.
		/// </summary>
		private void CloseInputUsername() {
			ShowMain();
		}
		
		private void ShowInputUsername() {
			// Works as a toggle: the form rests at x = 0.5, so an x below 1 means it is open, and
			// it is asked to close itself.
			if (inputUsername.position.x < 1) {
				inputUsername.SendMessage("CloseInputUsername");
			} else {
				OutLayers();
				UpdateSettingLeftText(null);
				inputUsername.position = new Vector3(0.5f, 0.5f, 1);
				inputUsername.SendMessage("LoadForm");
				layer = LAYER_ID.MENU_Main;
				// The form appears at once, with no slide, while the camera mask shows the
				// main-menu layer.
				slideMode = SLIDE_MODE.NONE;
				
				Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.Loading);
				Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
				Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
				Camera.main.cullingMask |= 1 << (int)LAYER_ID.MENU_Main;
				Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
				Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
				Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
			}
		}

		/// <summary>
		/// The message is ignored; the "trans" scene is loaded straight away.
		/// </summary>
		private void ShowLoading2Play(string message) {
			Application.LoadLevel("trans");
		}
		
		/// <summary>
		/// Hides the menus and the settings button, puts the loading layer at z 100 and passes it
		/// the message to show.
		/// </summary>
		private void ShowLoading(string message) {
			OutLayers();
			btnSetting.SendMessage("Hide");
			loading.position = new Vector3(0.5f, 0.5f, 100);
			SoundLoading();
			loading.SendMessage("SetLoadingMessage", message);
			layer = LAYER_ID.Loading;
		
			Camera.main.cullingMask |= 1 << (int)LAYER_ID.Loading;
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Play);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Stage);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Main);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Record_Ranking);
			Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.MENU_Shop);
		}
		
		// assign audios
		private void SetAudio() {
			// A new AudioSource is added so that all menu sounds share one source through
			// PlayOneShot.
			audioSrc = gameObject.AddComponent<AudioSource>();
			
			audioSlide = Resources.Load("_sound/menu/slide") as AudioClip;
			audioLoading = Resources.Load("_sound/menu/magic1") as AudioClip;
			audioLocked = Resources.Load("_sound/menu/putting_a_plate1") as AudioClip;
		}
		
		// sound (locked layer)
		private void SoundLocked() {
			if (sound) audioSrc.PlayOneShot(audioLocked);
		}
		
		// sound (main, shop layer)
		private void SoundSlide() {
			// The slide sound plays at half volume; the other sounds use the default volume.
			if (sound) audioSrc.PlayOneShot(audioSlide, 0.5f);
		}

		// sound (loading layer)
		private void SoundLoading() {
			if (sound) audioSrc.PlayOneShot(audioLoading);
		}

		/// <summary>
		/// A null ranking does nothing. Otherwise the ranking text is stored, the ranking layer
		/// gets the data, and a slide-out to ShowRecordRanking starts.
		/// </summary>
		private void SetRankingData(Ranking.Ranking ranking) {
			if (ranking != null) {
				string text = "Stage " + ranking.stage + " Ranking" + System.Environment.NewLine;
				// The score is right-aligned in 14 characters, e.g. 1200 gets 10 leading spaces.
				text += "high score " + ranking.myScore.ToString().PadLeft(14, ' ');
	
				UpdateRankingLeftText(text);
				menuRecordRanking.SendMessage("UpdateRecords", ranking);
				OutAndShowRecordRanking();
			}
		}
	}
}
