/*
 * Shows a touch button whose texture matches the current weapon and which, when tapped, switches
 * to the next owned weapon. Start reads the owned-weapon table and the current weapon from GrUser.
 * Update polls touches and calls ChangeWeapon, which saves the choice to GrUser, swaps the texture
 * and notifies the Player object.
 */
using UnityEngine;
using System.Collections.Generic;
using Player;

public class ButtonWeapon : MonoBehaviour {

	public Texture ken;
	public Texture ax;
	public Texture hammer;
	public Texture spear;
	private Transform player;
	private Dictionary<WEAPON_TYPE,int> weapons;
	private WEAPON_TYPE weaponNow;
	private int i;
	
	bool change = true;
	Color colorDef = new Color(0.5f,0.5f,0.5f,0.5f);
	Color colorInvisible = new Color(0.5f,0.5f,0.5f,0.1f);
	
	int weaponCount = 4;

	void Awake() {

		GrUtil.Init ();
		
		GrUser.Init ();
		
	}

	// Use this for initialization
	void Start () {
		// The square's side is 8% of screen width, and the negative half-side offset centers it on
		// the object's screen position.
		float r = Screen.width*0.08f;
		float h = -0.5f*r;
		player = transform.Find ("/Player");
		guiTexture.pixelInset = new Rect(h,h, r, r);
		weapons = GrUser.GetAllWeapon ();
		weaponNow = GrUser.GetWeapon ();
		// If none of the three non-KEN weapons is owned, the button is faded and never responds.
		if(weapons[WEAPON_TYPE.AX]==0&&weapons[WEAPON_TYPE.HAMMER]==0&&weapons[WEAPON_TYPE.SPEAR]==0){
			guiTexture.color = colorInvisible;
			change = false;
		}
		SetTexture (weaponNow);
	}

	void SetTexture(WEAPON_TYPE w){
		switch(w){
		case WEAPON_TYPE.KEN:
			transform.guiTexture.texture = ken;
			break;
		case WEAPON_TYPE.AX:
			transform.guiTexture.texture = ax;
			break;
		case WEAPON_TYPE.HAMMER:
			transform.guiTexture.texture = hammer;
			break;
		case WEAPON_TYPE.SPEAR:
			transform.guiTexture.texture = spear;
			break;
		}
	}

	void ChangeWeapon(){
		if (change) {
			change=false;
			int w=0;
			for(int i=1; i<weaponCount; i++){
				// Searches forward with wraparound and skips the current weapon: with current
				// index 2 it tries 3, 0, 1 and takes the first entry equal to 1.
				w=((int)weaponNow+i)%weaponCount;
				if(weapons[(WEAPON_TYPE)w]==1){
					weaponNow = (WEAPON_TYPE)w;
					GrUser.SetWeapon (weaponNow);
					SetTexture (weaponNow);
					player.SendMessage ("ChangeWeapon");
					i=100;
				}
			}
			change=true;
		}
		player.SendMessage ("ShowHint", Hint.BUTTON_WEAPON);
	}

	// Update is called once per frame
	void Update () {
		if (change&&!ButtonPause.pausing&&Gui.enablePlayerButton){
			for(i=0;Input.touchCount>i;i++){
				if(Input.GetTouch(i).phase==TouchPhase.Began){
					if(guiTexture.HitTest(Input.GetTouch(i).position)){
						ChangeWeapon();
					}
				}
			}
		}
	}

}
