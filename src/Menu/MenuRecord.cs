/*
 * Shows a scrolling list of 20 stage-record rows and adds weekly ranking data to them. Start sizes
 * the list, builds the rows, fills them with local best scores from GrUser and requests the
 * ranking. The ranking arrives as MessagePack. ResponseRanking unpacks it, turns each stage entry
 * into a Ranking with Object2Ranking, keeps it in rankingData by stage number and passes it to
 * that stage's row with SetRankingData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Menu {
	public class MenuRecord : MenuScroll {
		public Transform btnRecordBase;
		private Transform[] buttons;
		private Dictionary<int, Ranking.Ranking> rankingData = new Dictionary<int, Ranking.Ranking>();
	
		void Start () {
			btnCount = 20;
			btnHeight = 0.2f;
			btnMargin = 0.05f;
			// 20 rows of 0.2 make a scroll height of 4.
			scrollHeight = btnCount * btnHeight;
			btnZ = 2f;
			GenerateButtons();
			SetButtonSize();
			RequestRanking();
		}
		
		private void GenerateButtons () {
			buttons = new Transform[btnCount];
			for (int i = 0; i < btnCount; ++i){
				// Position is set again after parenting, so row i ends at y = i * btnHeight + 0.1.
				buttons[i] = Instantiate(btnRecordBase, new Vector3(0.75f, i * (btnHeight) + 0.1f, btnZ), Quaternion.identity) as Transform;
				buttons[i].parent = scroll;
				buttons[i].position = new Vector3(0.75f, i * (btnHeight) + 0.1f, btnZ);
			}
			int no_stage = GrUser.Get<int>("s_id");
			// The list starts with an offset of 0.1 minus one row height for each stage that s_id
			// exceeds 4. For s_id 10 that is 0.1 - 0.2 * 6 = -1.1. DoScroll applies a negative
			// amount like this in a single frame.
			no_stage = (no_stage - 4) < 0 ? 0 : (no_stage - 4);
			InitScroll(0.1f - (btnHeight) * no_stage);
			UpdateRecords();
		}
		
		void UpdateRecords () {
			for (int i = 0; i < btnCount; ++i) {
				// Row i shows stage i + 1, so the stage numbers run 1 to 20.
				int score = GrUser.GetRecordScore(i + 1);
				buttons[i].GetComponent<ButtonRecord>().SetNumber(i + 1, score);
			}
			RequestRanking();
		}
		
		/// <summary>
		/// Expects a list of lists. The first item of each inner list is a tag: tag 0 gives the
		/// stage (item 1) and title (item 2), and tag 1 adds one entry's rank, score, user id, user
		/// name, thumbs and updated value (items 1 to 6). Strings arrive as byte arrays, which is
		/// how BoxingPacker returns raw data, and are decoded as UTF-8. Input that is not a list
		/// returns null, and unknown tags are skipped.
		/// </summary>
		private global::Ranking.Ranking Object2Ranking (object stage){
			System.Collections.IEnumerable l1 = stage as System.Collections.IEnumerable;
			if (l1 != null){
				global::Ranking.Ranking r = new global::Ranking.Ranking();
				foreach (var elem in l1){
					System.Collections.IEnumerable l2 = elem as System.Collections.IEnumerable;
					if (l2 != null){
						int i = 0;
						int j = 0;
						foreach (var elem2 in l2){
							if (i == 0){
								// Unlike the Convert.ToInt32 calls below, this direct cast works
								// only if the tag is boxed as an int.
								j = (int)elem2;
							}
							else {
								switch (j){
									case 0:
										switch (i){
											case 1:
												r.stage = System.Convert.ToInt32(elem2);
                                                break;
											case 2:
												r.title = elem2.ToString();
												break;
										}
										break;
									case 1:
										switch (i){
											case 1:
												r.rank.Add(System.Convert.ToInt32(elem2));
												break;
											case 2:
                                                r.score.Add(System.Convert.ToInt32(elem2));
												break;
											case 3:
												r.userId.Add(System.Text.Encoding.UTF8.GetString((byte[])elem2));
												break;
											case 4:
                                                r.userName.Add(System.Text.Encoding.UTF8.GetString((byte[])elem2));
												break;
											case 5:
                                                r.thumbs.Add(System.Text.Encoding.UTF8.GetString((byte[])elem2));
												break;
											case 6:
                                                r.updated.Add(System.Convert.ToInt32(elem2));
												break;
										}
										break;
								}
								
							}
							++i;
						}
					}
				}
				return r;
			}
			return null;
		}
		
		/// <summary>
		/// In each top-level element, only the item at index 1 is read as a stage ranking. A later
		/// entry for the same stage overwrites an earlier one in rankingData.
		/// </summary>
		private void ResponseRanking(GrWwwResponse response){
			global::MsgPack.BoxingPacker unloader = new global::MsgPack.BoxingPacker();
			object ret = unloader.Unpack(response.body);
			
			System.Collections.IEnumerable l1 = ret as System.Collections.IEnumerable;
			if (l1 != null){
				foreach (var elem in l1){
					int index = 0;
					System.Collections.IEnumerable l2 = elem as System.Collections.IEnumerable;
					foreach (var elem2 in l2){
						if (index == 1){
							global::Ranking.Ranking r = Object2Ranking(elem2);
							if (r != null){
								rankingData[r.stage] = r;
							}
						}
						++index;
					}
				}
			}
			
			// Row i gets stage i + 1's ranking. A row with no matching stage is left as it was.
			for (int i = 0; i < btnCount; ++i){
                if (rankingData.ContainsKey(i + 1)){
                    buttons[i].SendMessage("SetRankingData", rankingData[i + 1]);
				}
			}
		}
		
		private void RequestRanking(){
			GrWwwRequest request = new GrWwwRequest(transform, "ranking/weekly.msgpack", null, "ResponseRanking");
			// The cache age is 60 * 60 * 12 = 43200. A cached response is applied at once, and
			// when checkCache returns false the request is also sent through the /GrWww object,
			// with ResponseRanking named as its callback.
			bool cacheRet = request.checkCache(60f*60f*12f);
			GrWwwResponse response = request.GetResponse();
			if (response != null){
				ResponseRanking(response);
			}
			if (cacheRet == false){
				Transform goGrWww = transform.Find("/GrWww");
                goGrWww.SendMessage("CallRequest", request);
			}
		}
	}
}
