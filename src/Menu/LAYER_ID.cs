namespace Menu {
	// camera layers of the menu
	public enum LAYER_ID {
		MENU_Play = 12,
		MENU_Stage = 13,
		Loading = 14,
		MENU_Main = 15,
		MENU_Record = 16,
		MENU_Record_Ranking = 17,
		MENU_Shop = 18,
	}
}
