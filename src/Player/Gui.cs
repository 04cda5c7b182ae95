/*
 * Runs the in-game HUD and the pop-up message flow. Start sizes the hearts, labels, menu buttons
 * and hint box from the screen size, then shows the coin and star counts. Handlers such as Goal,
 * GetClock and SetGuiHeart take no direct calls in this class and respond to Unity messages by
 * name. The Show*Message methods pause play, swap camera culling layers and fill messageTypes,
 * which TapButton later reads to start the clock or to choose the next stage and scene. SetTime
 * runs the countdown by re-invoking itself every 0.2 seconds, and after a goal Update turns the
 * remaining seconds into score, one second per frame.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Player
{
    public class Gui : MonoBehaviour
    {
        // [思い認知度] エネミー発生タイミング
        private const string   PERFECT_ENEMY_PREFAB = "enemy/e_shinigami_perfect_ultimate";
        /// <summary>
        /// Root object found by absolute path in Awake; the ad calls ShowAds, HideAds and
        /// ShowInterstitial reach it as messages.
        /// </summary>
        private Transform paymentBase;
        /// <summary>
        /// Start and SetGuiHeart index entries 0 to 4, so this array needs at least five entries.
        /// </summary>
        public Transform[] hearts;
        public Transform guiTime;
        public Transform guiScore;
        public Transform guiStage;
        public Transform guiScoreBase;
        /// <summary>
        /// Base countdown in seconds. Clock pickups raise exTime instead, and both SetTime and Goal
        /// count from limitTime plus exTime.
        /// </summary>
        float limitTime = 180;

        Transform guiStarIcon;
        Transform guiStarText;
        Transform guiCoin;
        Transform guiHintBox;
        Transform guiHintText;

        /// <summary>
        /// Time.time when the start button was tapped; the countdown is measured from here.
        /// </summary>
        float startTime;
        float exTime = 0;

        // レイヤーID
        enum LAYER_ID
        {
            /// <summary>
            /// Values are Unity layer indices that get shifted into cullingMask bits; for example,
            /// Loading 14 sets the bit 1 &lt;&lt; 14.
            /// </summary>
            GUI = 8,
            GUI_Base = 9,
            GUI_Message = 10,
            MENU_Base = 11,
            MENU_Play = 12,
            MENU_Stage = 13,
            Loading = 14,
        }

        /// <summary>
        /// Tells TapButton what a message-box button does; NONE matches no case in its switch.
        /// </summary>
        enum MESSAGE_TYPE {
            NONE = 0,
            MENU,
            START,
            END,
            CLEAR,
        };

        public Transform messageTextBox;
        public Transform messageText;
        public Transform[] buttons;

        public Transform joystickCamera;
        public Transform buttonPause;
        Transform buttonStar;
        /// <summary>
        /// Static, so every instance shares it and it keeps its value across scene loads;
        /// ShowButtons sets it true and Goal sets it false.
        /// </summary>
        public static bool enablePlayerButton = false;
        public Transform[] menuButtons;

        /// <summary>
        /// Set by Goal; it stops SetTime from rescheduling and lets Update start turning time into
        /// score.
        /// </summary>
        private bool goal = false;

        /// <summary>
        /// Meaning of each message-box button by index, filled by each Show*Message method and read
        /// in TapButton(i).
        /// </summary>
        private MESSAGE_TYPE[] messageTypes = new MESSAGE_TYPE[2];
        string[] btnStartSet = new string[] {"Play" };
        /// <summary>
        /// Labels handed to the message box's SetButton; each set lines up with messageTypes slots
        /// 0 and 1.
        /// </summary>
        string[] btnClearSet = new string[] {"MENU", "NEXT"};
        string[] btnEndSet = new string[] { "MENU","RETRY" };
        /// <summary>
        /// Time.time of the last hint shown; it limits how often hints appear and when they may
        /// close.
        /// </summary>
        private float hintStart = 0f;

        // Use this for initialization
        void Awake()
        {
            // Paths starting with "/" are searched from the scene root, so these objects must
            // already exist when Awake runs; guiHintText is looked up under the hint box.
            this.paymentBase = transform.Find("/PaymentBase");
            guiHintBox = transform.Find("/GUI/HintBox");
            guiHintText = guiHintBox.FindChild("HintText");
			guiCoin = transform.Find ("/GUI/LabelCoin");
			guiStarIcon = transform.Find ("/GUI/LabelStar");
			guiStarText = transform.Find ("/GUI/LabelStar/LabelStarText");
			buttonStar = transform.Find ("/GUI/ButtonStar");
			
        }
        void Start()
        {
            // Example for Screen.width 1000: baseX is 30, baseY is -0.45, heartsize is 27 and
            // heartY is -0.405.
            float baseX = Screen.width * 0.03f;
            float percentageFromDensity=-0.015f;
			float baseY  = percentageFromDensity * baseX;
			float heartsize=baseX*0.9f;
			float heartY=baseY*0.9f;
			
			for (int i = 0; i < 5; i++)
			{
				hearts[i].guiTexture.pixelInset = new Rect(heartY,heartY, heartsize, heartsize);
			}
			guiTime.guiText.fontSize=GrUtil.font32;
			guiScore.guiText.fontSize=GrUtil.font32;
			guiStage.guiText.fontSize=GrUtil.font32;
			guiCoin.guiText.fontSize=GrUtil.font32;
			guiStarText.guiText.fontSize=GrUtil.font32;

			guiStarText.guiText.pixelOffset = new Vector2 (baseX,GrUtil.font32/2);
			guiStarIcon.guiTexture.pixelInset = new Rect(baseY, baseY-baseX/2, baseX, baseX);
			// The score bar leaves 2 pixels at each side and is 4 pixels taller than the font,
			// sitting roughly centered on its anchor.
			guiScoreBase.guiTexture.pixelInset = new Rect(2f, -0.5f*GrUtil.font32-1.5f,Screen.width-4,GrUtil.font32+4);
			
			//メニューボタンサイズ変更
			baseX = Screen.width * 0.2f;
			float baseY2 = baseX/2f;
			heartY=baseX/2;
			for (int i = 0; i < menuButtons.Length; i++)
			{
				// At width 1000, baseX is 200 and baseY2 is 100, so each menu button is a 200 by
				// 100 rect at (-100, -50), centered on its anchor.
				menuButtons[i].guiTexture.pixelInset = new Rect(-1 * heartY, -1 * baseY2/2, baseX, baseY2);
			}
			//ヒントボックスのサイズ設定
			baseX=Screen.width*0.3f;
			baseY2=Screen.height*0.4f;
			// Centers a box 30% of the screen width by 40% of the height on its anchor.
			guiHintBox.guiTexture.pixelInset = new Rect(-0.5f*baseX,-0.5f*baseY2,baseX,baseY2);
			guiHintText.guiText.fontSize=GrUtil.font32;

            Start2Play();
        }

        /// <summary>
        /// These button handlers only request a hint; ShowHint decides whether one appears.
        /// </summary>
        private void PushJump()
        {
            ShowHint(Hint.BUTTON_JUMP);
        }
        private void Attack(int num)
        {
            ShowHint(Hint.BUTTON_ATTACK);
        }
        private void UseStar()
        {
            ShowHint(Hint.BUTTON_STAR);
        }
        private void ShowHint(Hint h) {
            // Shows a hint only when user value s_cur is 1 and more than 3 seconds have passed
            // since the last one; a hint at 10.0 blocks others until after 13.0.
            if (GrUser.Get<int>("s_cur") == 1 && Time.time - hintStart > 3)
            {
                hintStart = Time.time;
                int duration = 3;

                // Each case sets a title line plus an English and a Japanese text passed to
                // GrUtil.SelectMessage; a Hint with no case keeps the previous text but still
                // shows the box.
                switch (h)
                {
                    case Hint.BUTTON_CAMERA:
                        guiHintText.guiText.text = "Camera" + System.Environment.NewLine +
                                    GrUtil.SelectMessage("While holding the camera button," + Environment.NewLine + "u can move the camera with joystick",
                                    "<size=" + GrUtil.font24 + ">カメラボタンをタップしたまま左のジョイスティックでカメラ移動</size>");
                        break;
                    case Hint.BUTTON_WEAPON:
                        guiHintText.guiText.text = "Change Weapon" + System.Environment.NewLine +
                                    GrUtil.SelectMessage("You can get weapons in [Shop].",
                                    "<size=" + GrUtil.font24 + ">武器はShopで購入可能です</size>");
                        break;
                    case Hint.BUTTON_STAR:
                        guiHintText.guiText.text = "Star" + System.Environment.NewLine +
                                    GrUtil.SelectMessage("recover hearts." + Environment.NewLine + "and be Invicible time a few seconds.",
                                    "<size=" + GrUtil.font24 + ">スターを利用すると" + Environment.NewLine + "ハートを回復して数秒間無敵状態になる</size>");
                        break;
                    case Hint.BUTTON_JUMP:
                        guiHintText.guiText.text = "Jump" + System.Environment.NewLine +
                                    GrUtil.SelectMessage("the height by running speed." + Environment.NewLine + "2 Step Jump with tap 2 times!",
                                    "<size=" + GrUtil.font24 + ">高さはスピードによります" + Environment.NewLine + "2回タップで2段階ジャンプ</size>");
                        break;
                    case Hint.BUTTON_ATTACK:
                        guiHintText.guiText.text = "Attack" + System.Environment.NewLine +
                                GrUtil.SelectMessage("attack at the good distance with the enemy",
                                "<size=" + GrUtil.font24 + ">敵との距離を考えて攻撃しよう</size>");
                        break;
                }
                guiHintBox.guiTexture.enabled = true;
                guiHintText.guiText.enabled = true;

                // The close is scheduled 3 seconds after the hint appears.
                Invoke("CloseHint", duration);
            }
        }
        private void CloseHint()
        {
            // Hides only when the current hint has been up at least 2 seconds, so a pending close
            // from an earlier hint leaves a more recent one visible.
            if (Time.time - hintStart >= 2f)
            {
                guiHintBox.guiTexture.enabled = false;
                guiHintText.guiText.enabled = false;
            }
        }
        /*
     * ゲーム開始直後に実行
     */
        void Start2Play()
        {
			SetGuiCoin(GrUser.GetCoin());
			SetGuiStar();
        }
        /// <summary>
        /// Enables the first heart entries; heart 3 shows indices 0 to 2 and hides 3 and 4, values
        /// of 5 or more show all, and 0 or less show none.
        /// </summary>
        void SetGuiHeart(int heart)
        {
            for (int i = 0; i < 5; i++)
            {
                if (heart > i)
                {
                    hearts[i].guiTexture.enabled = true;
                }
                else
                {
                    hearts[i].guiTexture.enabled = false;
                }
            }
        }
        void ShowStartMessage()
        {
            buttonPause.SendMessage("Pause");

            // Slot 0 becomes START, so tapping button 0 starts the clock in TapButton; slot 1 is
            // NONE.
            messageTypes[0] = MESSAGE_TYPE.START;
            messageTypes[1] = MESSAGE_TYPE.NONE;
            SetGuiStage();
            messageTextBox.SendMessage("SetButton", btnStartSet);
            ShowMessage("<color=#ddddddff><size=" + GrUtil.font40 + ">Stage " + GrUser.GetCurrentStageId() +
            "</size>" + Environment.NewLine + Environment.NewLine +
            "<size=" + GrUtil.font32 + ">Welcome to Lost Knight." + Environment.NewLine +
            "Let's Get a Goal." + Environment.NewLine +
            "Tap to Start !</size></color>");
        }
        void ShowClearMessage()
        {
            buttonPause.SendMessage("Pause");

            messageTypes[0] = MESSAGE_TYPE.MENU;
            messageTypes[1] = MESSAGE_TYPE.CLEAR;
            // GrUser.Win runs here, before any button tap; TapButton reads the outcome back
            // through GrUser.GetResult.
            GrUser.Win();
            messageTextBox.SendMessage("SetButton", btnClearSet);
            int sub= GrUser.Get<int>("r_stage_sub");
            // In TapButton's progression, sub-stage 4 is the last of a stage, so it gets the
            // completion text.
            if (sub == 4)
            {
                //次のステージはない
                ShowMessage("<color=#ddddddff><color=#ffaaaaff><size=" + GrUtil.font60 + ">You Win</size></color>" + Environment.NewLine + Environment.NewLine +
                "<size=" + GrUtil.font32 + ">clear stage " + GrUser.GetCurrentStageId() + Environment.NewLine +
                "Complete this Stage !!! Congratulations." + Environment.NewLine +
                "Let's Try Next Stage !!!</size></color>");
            }
            else
            {
                ShowMessage("<color=#ddddddff><size=" + GrUtil.font40 + ">You Win</size>" + Environment.NewLine + Environment.NewLine +
                "<size=" + GrUtil.font32 + ">clear stage " + GrUser.GetCurrentStageId() + Environment.NewLine +
                "Let's go to the next stage !" + Environment.NewLine +
                "Tap to Start !</size></color>");
            }
            // Clear passes true and lose passes false to the interstitial count check.
            Interstitial(true);
        }
        void Interstitial(bool check) {
            // No interstitial appears until CheckOpenStage(3) passes; after that,
            // CheckInterstitialCount decides.
            if (!GrUser.CheckOpenStage(3))
            {
                return;
            }
            else {
                if (Payment.PaymentBase.CheckInterstitialCount(check)) {
					paymentBase.SendMessage("ShowInterstitial",false);
                }
            }
        }
        void ShowEndMessage()
        {
            buttonPause.SendMessage("Pause");
            messageTypes[0] = MESSAGE_TYPE.MENU;
            messageTypes[1] = MESSAGE_TYPE.END;
            GrUser.Lose();
            messageTextBox.SendMessage("SetButton", btnEndSet);
            ShowMessage("<color=#ddddddff><size=" + GrUtil.font40 + ">You Lose</size>" + Environment.NewLine + Environment.NewLine +
                "<size=" + GrUtil.font32 + ">retry stage " + GrUser.Get<int>("r_stage") + " ?" + Environment.NewLine +
                "or back to menu.</size></color>");
            Interstitial(false);
        }
        void TapButton(int i)
        {
            int sub = GrUser.Get<int>("r_stage_sub");
            int stage = GrUser.Get<int>("r_stage");
            GrUser.RESULT_TYPE result = GrUser.GetResult();
            // Every message type except START stores a stage with GrUser.StartStage before the
            // scene load below.
            if (messageTypes[i] != MESSAGE_TYPE.START)
            {
                if (result == GrUser.RESULT_TYPE.WIN)
                {
                    //次のステージに設定する
                    if (sub == 4)
                    {
                        if (stage < 20)
                        {
                            stage++;
                            sub = 1;
                        }
                    }
                    else {
                        sub++;
                    }
                }
                else if (result == GrUser.RESULT_TYPE.LOSE)
                {
                    //同じ面をやり直す
                }
                GrUser.StartStage(stage, sub);
            }

            switch (messageTypes[i])
            {
                case MESSAGE_TYPE.START:
                    // The countdown starts at the tap, not at scene start; the first SetTime runs
                    // 0.2 seconds later.
                    startTime = Time.time;//started!
                    Invoke("SetTime", 0.2f);
                    ShowButtons();
                    buttonPause.SendMessage("Play");
                    Camera.main.SendMessage("Playing", true);

                    // buttons[2] is the camera button here and in ResetCameraAngle; it receives
                    // the saved camera angle.
                    buttons[2].SendMessage("ChangeCameraAngleByTouch", GrUser.CameraAngle());
                    paymentBase.SendMessage("HideAds");
                    break;
                case MESSAGE_TYPE.MENU:
                    // MENU loads the menu scene, while END and CLEAR both load trans, after
                    // StartStage has stored the stage to play.
                    ShowLoading();
                    Application.LoadLevel("menu");
                    break;
                case MESSAGE_TYPE.END:
                    ShowLoading();
                    Application.LoadLevel("trans");
                    break;
                case MESSAGE_TYPE.CLEAR:
                    ShowLoading();
                    Application.LoadLevel("trans");
                    break;
            }
        }
        protected void ShowLoading() {
            paymentBase.SendMessage("ShowAds");
            // ORs in the Loading layer bit and clears the base and message bits, so only the
            // loading view and other layers stay drawn.
            Camera.main.cullingMask |= (1 << (int)LAYER_ID.Loading);//Show
            Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.GUI_Base);//Hide
            Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.GUI_Message);//Hide
        }
        protected void ShowLayerBase()
        {
            ShowMessageButtons(false);
            // The base HUD and message overlay layers are toggled together, so only one of them is
            // visible at a time.
            Camera.main.cullingMask |= (1 << (int)LAYER_ID.GUI_Base);
            Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.GUI_Message);//Hide
        }
        protected void ShowLayerMessage()
        {
            Camera.main.cullingMask |= (1 << (int)LAYER_ID.GUI_Message);//Show
            Camera.main.cullingMask &= ~(1 << (int)LAYER_ID.GUI_Base);
            ShowMessageButtons(true);
        }
        void ShowMessageButtons(bool show)
        {
            messageTextBox.SendMessage("ShowMessageButtons", show);
        }
        void ShowMessage(string message)
        {
            paymentBase.SendMessage("ShowAds");
            HideButtons();
            // SendMessage reaches every component on this GameObject; HideMessage sends Pause with
            // 1 to undo this.
            this.SendMessage("Pause", 0f);
            messageTextBox.guiTexture.enabled = true;
            messageText.guiText.enabled = true;
            messageText.guiText.text = message;
        }
        void HideMessage()
        {
            messageTextBox.guiTexture.enabled = false;
            messageText.guiText.enabled = false;
            ShowButtons();
            this.SendMessage("Pause", 1f);
        }
        void HideButtons()
        {
            ShowLayerMessage();
            joystickCamera.camera.enabled = false;
        }
        void ShowButtons()
        {
            enablePlayerButton = true;
            ShowLayerBase();
            joystickCamera.camera.enabled = true;
        }
        void PrintTime(float tmpTime)
        {
            // Example: 125.7 seconds gives min 2 and sec 5, shown as "Time 02:05".
            int min = (int)(tmpTime / 60f);
            int sec = (int)(tmpTime % 60f);
            string str = "Time ";
            if (min < 10) str += "0";
            str += min.ToString(); str += ":";
            if (sec < 10) str += "0";
            str += sec.ToString();
            guiTime.guiText.text = str;
        }
        void SetGuiStar() {
			// Pads the star count to three characters, so 7 shows as "x   7".
			guiStarText.guiText.text = "x " + GrUser.GetStar().ToString().PadLeft(3);
			buttonStar.SendMessage ("UpdateStar");
		}
        void SetGuiCoin(int c)
        {
			// Pads the coin count to five characters, so 42 shows as "Coin    42".
			guiCoin.guiText.text = "Coin "+(c.ToString().PadLeft(5));
        }
        void SetTime()
        {
            // Example: with exTime 10 and 50 seconds elapsed, 180 + 10 - 50 leaves 140 seconds.
            float tmpTime = (limitTime + exTime - (Time.time - startTime));

            if (tmpTime > 0)
            {
                PrintTime(tmpTime);

                // After Goal, the countdown stops rescheduling itself and Update takes over the
                // time label.
                if (!goal)
                {
                    Invoke("SetTime", 0.2f);
                }
            }
            else
            {
                guiTime.guiText.text = "Time Over";
                // Guards the timeout actions so they run once.
                if (!timeoutFlag)
                {
                    timeoutFlag = true;
                    //Clock取得アイテムが会った場合は、Playerに衝突イベントを送る
                    GameObject[] items = GameObject.FindGameObjectsWithTag("ITEM");
                    foreach (GameObject item in items)
                    {
                        // Clock items are matched by their instantiated clone name, so only clones
                        // of i_clock get PlayerTimeout.
                        if (item.name == "i_clock(Clone)")
                        {
                            item.SendMessage ("PlayerTimeout");
                        }
                    }

                    this.SendMessage("TimeOut");
                    //[思い認知度]時間がオーバーしたら、オート生成フラグをtrueにする
                    Invoke("GeneratePerfectEnemy", 5);
                }
            }
        }

        private void GeneratePerfectEnemy() {
            // The integer Random.Range excludes its upper bound, so each axis offset from this
            // object is 1 to 19.
            PlayLevel.BlockScript.GenerateEnemy(PERFECT_ENEMY_PREFAB, transform.position + new Vector3(UnityEngine.Random.Range(1, 20), UnityEngine.Random.Range(1, 20), UnityEngine.Random.Range(1, 20)), Quaternion.identity);
        }

        void SetGuiStage()
        {
            guiStage.guiText.text = "Stage   " + GrUser.GetCurrentStageId();
        }
        void SetGuiScore(int point)
        {
            string str = "Score ";
            str += point.ToString().PadLeft(8);
            guiScore.guiText.text = str;
        }
        void ResetCameraAngle()
        {
            buttons[2].SendMessage("ChangeCameraAngle", 1);
        }

        int goalTime = 0;
        bool scored = false;
        //[思い認知度]時間がオーバーしたら、オート生成フラグをtrueにする
        bool timeoutFlag = false;

        void Goal()
        {
            enablePlayerButton = false;

            //残り時間を数えるだけ
            goalTime = (int)(limitTime + exTime - (Time.time - startTime));
            if (goalTime < 0)
            {
                goalTime = 0;
            }
            goal = true;
        }

        void Update()
        {
            if (goal)
            {
                // Converts one second per frame into 10 points; 30 seconds left means 30 frames
                // and 300 points.
                if (goalTime > 0)
                {
                    //スコアを加算して時間を減らす.とりあえずGUIにメッセージを送る
                    this.SendMessage("AddScore", 10);
                    goalTime--;
                }
                // The scored flag makes FinishTime2Score go out only once, after goalTime reaches
                // 0.
                if (!scored)
                {
                    if (goalTime <= 0)
                    {
                        scored = true;
                        //スコアが終わったら後始末をする
                        this.SendMessage("FinishTime2Score");
                        guiTime.guiText.text = "Time --:--";
                    }
                    else
                    {
                        PrintTime(goalTime);
                    }
                }
            }
        }

        void GetClock(int point)
        {
            // Extends the countdown because SetTime and Goal both add exTime to limitTime.
            exTime += point;
            this.SendMessage("SoundGetClock");
        }


        private IEnumerator Share()
        {
            // フレームレンダリング終了を待ってスクリーンショットをファイルへ保存する.
            string ssname = "screenShot.png";

            Application.CaptureScreenshot(ssname);
            // Waits for the end of the frame after the capture call, then shares the file found at
            // persistentDataPath plus the same name.
            yield return new WaitForEndOfFrame();

            string text = "Lost Knight #LostKnight #iOS #Androd ";
            string textureUrl = Application.persistentDataPath + "/" + ssname;
            string url = "http://game-site.example/service/game/lost_knight";
            SocialConnector.Share(text, url, textureUrl);
        }

    }
}
