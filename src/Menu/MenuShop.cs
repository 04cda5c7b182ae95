/*
 * Scrolling shop list with one ButtonShop row per id from Payment.PaymentAssets, plus a text panel
 * sent to MenuBase. Purchases go through StoreInventory.BuyItem and restores through
 * SoomlaStore.RestoreTransactions. The buying flag blocks a second purchase or restore until
 * UpdateShop or OnShowEvent clears it. Update polls a running restore: after 15 seconds it reports
 * either finished or timeout through UpdateShop, which refreshes the text and rows and sends
 * "Loading2Shop".
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

namespace Menu {
	public class MenuShop : MenuScroll {
		public Transform btnShopBase;
		private Transform[] buttons;
		
		private string lastMessage = string.Empty;
		private string warningMessage = string.Empty;
		
		private string[] itemIds;
		
		/// <summary>
		/// Set during a purchase or restore and also on leaving through the back button.
		/// OnShowEvent and UpdateShop clear it.
		/// </summary>
		private bool buying;
		
		private float restoreStart;
		public Transform restoreButton;
		
		public List<VirtualGood> VirtualGoods;
		
		void Awake(){
			Init();
		}		
		
		private void UpdateShop(string lastMessage){
			this.lastMessage = lastMessage;
			UpdateLeftText();
			UpdateButtons();
			buying = false;
			menuBase.SendMessage("Loading2Shop");
		}
		
		private void UpdateLeftText () {
			string msg = string.Empty;
			// The panel text runs in this order: the last result, the warning in green, the fixed
			// store lines and the star count.
			if (lastMessage.Length > 0){
				msg += lastMessage + System.Environment.NewLine;
			}
			if (warningMessage.Length > 0){
				msg = msg + "<color=#44dd44ff>" + warningMessage + "</color>" + System.Environment.NewLine;
			}
			msg += "in google play store." + System.Environment.NewLine + System.Environment.NewLine;
			msg += "Star x " + GrUser.GetStar() + System.Environment.NewLine;
			msg += GrUtil.SelectMessage("Please check stars count before you buy stars.", "<size=" + GrUtil.font24 + ">スター購入前にスターの数を確認してください</size>") + System.Environment.NewLine;
			msg += System.Environment.NewLine;
			msg += GrUtil.SelectMessage(" * non consumable items : [no ads] and [weapons]", "<size=" + GrUtil.font24 + ">[広告非表示][武器]は非消費型アイテムです</size>") + System.Environment.NewLine;
			menuBase.SendMessage("UpdateLeftText", msg);
		}
		
		/// <summary>
		/// When the shop is shown, it refreshes the text, stops the background billing service and
		/// allows buying again.
		/// </summary>
		protected void OnShowEvent () {
			UpdateLeftText();
			SoomlaStore.StopIabServiceInBg();
			buying = false;
		}
		
		protected override void OnPreviousEvent() {
			SoomlaStore.StopIabServiceInBg();
			buying = true;
		}
		
		// Use this for initialization
		void Start () {
			btnHeight = 0.3f;
			btnMargin = 0.05f;
			btnZ = 2f;			
			
			itemIds = Payment.PaymentAssets.GetIds();
			btnCount = itemIds.Length;
			// With 5 items: 5 * 0.3 = 1.5.
			scrollHeight = btnCount * btnHeight;
			VirtualGoods = StoreInfo.GetVirtualGoods();

			GenerateButtons();
			SetButtonSize();
			
			previosShow = "ShowMain";
		}
		
		private void BuyItem(string item_id){			
			// A purchase starts only while this menu's x position is at least 0.75 and no purchase
			// or restore is in progress.
			if (transform.position.x >= 0.75f && !buying){
				buying = true;
				try {
					menuBase.SendMessage("ShowLoading", "purchase processing");
					StoreInventory.BuyItem(item_id);
				}
				catch (System.Exception){
				}
			}
		}
							
		private void Restore(){
			if (!buying){
				buying = true;
				try {
					// A non-zero restoreStart marks a running restore for Update to time.
					restoreStart = Time.realtimeSinceStartup;
					menuBase.SendMessage("ShowLoading", GrUtil.SelectMessage("restore processing", "リストア中"));
					SoomlaStore.RestoreTransactions();
				}
				catch (System.Exception){
				}
			}
		}
		
		// Update is called once per frame
		void Update () {
			// Real time is used, so a change to timeScale does not stretch the 15 seconds. Setting
			// restoreStart back to 0 reports the result only once.
			if (restoreStart != 0f && Time.realtimeSinceStartup - restoreStart > 15f){
				if (SoomlaStore.TransactionsAlreadyRestored()){
					UpdateShop(GrUtil.SelectMessage("Restored finished", "リストア完了"));
				}
				else {
					UpdateShop(GrUtil.SelectMessage("Restore timeout 15sec. please retry later." + System.Environment.NewLine + "please check in-app-purchase permission.", "<size=" + GrUtil.font24 + ">タイムアウトしました. 時間を空けてお試しください" + System.Environment.NewLine + "アプリ内購入の設定を確認してください</size>"));
				}
				restoreStart = 0;
			}
			
			if (!UpdateScroll()){
				SwipeScroll();
			}
			
			DoScroll();
		}

		
		private void UpdateButtons () {
			for (int i = 0; i < btnCount; ++i){
				buttons[i].SendMessage("UpdateButton");
			}
		}		
		
		private void GenerateButtons () {
			buttons = new Transform[btnCount];
			int restoreBtnMargin = 0;
	
			// The restore button is parked at (-100, 0, -100). With restoreBtnMargin at 0, the
			// rows start at y 0.1 and are spaced 0.3 apart.
			restoreButton.position = new Vector3(-100f, 0f, -100f);
			for (int i = 0; i < btnCount; ++i){
				buttons[i] = Instantiate(btnShopBase, new Vector3(0.75f, (i + restoreBtnMargin) * (btnHeight) + 0.1f, btnZ), Quaternion.identity) as Transform;
				buttons[i].parent = scroll;
				buttons[i].position = new Vector3(0.75f, (i + restoreBtnMargin) * (btnHeight) + 0.1f, btnZ);
			}			
			// Each row gets its item id by index, so row i sells itemIds[i].
			for (int i = 0; i < btnCount; ++i){			
				buttons[i].GetComponent<ButtonShop>().SetDetail(itemIds[i]);
			}
			InitScroll(0.1f);
		}
	}
}
