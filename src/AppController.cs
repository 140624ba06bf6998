/*
 * Holds game-wide state in public static fields and converts sizes between a 720 by 1280 design
 * layout and the real screen. Because every field is static, a value set in one scene stays
 * visible in later scenes until something changes it. getMWidth and getMHeight scale design units
 * up to pixels, and getRWidth and getRHeight reverse that.
 */
using UnityEngine;



public class AppController : MonoBehaviour {

	public static bool showGameLoopEnd;
	public static int LooopingScene = 0;
	public static Sprite[] allSafiItems = new Sprite[6];
	public static int mixtureCount=0;
	public static Sprite[] RJMakeUpSprites = new Sprite[10];
	public static int spa_weedHint = 0;
	public static Sprite OpenLipStic;
	public static Sprite OpenLipGloss;
	public static bool CacheCalls = false;
	public static bool RjScene = false;
	public static bool illyasScene = false;
	public static bool safiScene = false;
	public static bool isCompleteDress;
	public static Sprite completeDress;
	public static Sprite shirt;
	public static Sprite skirts;
	public static Sprite tights;
	public static Sprite glasses;
	public static Sprite shoes;
	public static bool isShirt;
	public static bool isSkirt;
	public static bool isTights;
	public static bool isGlasses;
	public static bool isShoes;
	public static bool isMobile;
	public static int crownSelected=0;
	public static bool iscrown;
	public static bool isneklace;
	public static bool isbraslate;
	public static bool isHairPin;
	public static bool isMasked=false;
	public static bool isEaring;
	public static bool isMagnified;
	public static bool ShowGameLoopEnd;
	public static bool StaticAds;
	public static bool MainMenuAds;
	public static bool GameLoopEndAds;
	public static bool isMagicStick;
	public static bool isMainGemSelected;
	public static int mainGemShapeSelected;
	public static bool isReadyToPaint;
	public static int paintColorSelected;
	public static bool detaced;
	public static Vector2 offset;
	public static Vector3 initialPosition;
	public static bool isAppearActivated;
	public static int selectedLevel= 1;
	public static bool isDialogBoxOn = false;
	public static bool isStoreDialogBoxOn = false;
	public static bool isQuit = false;
	public static bool isMusic = true;
	public static bool isSound = true;
	public static bool sum=true;
	public static bool chartBoostShow = false;
	public static bool chartBoostMainMenu = false;
	public static bool chartBoost = false;
	public static bool isScroller = false;
	public static bool _isDialogue = false;
	public static bool isDialogue = false;
	public static bool showPurchaseDialogue = false;
	public static int isPurchased = 0;
	public static int gamePlayed = 1;
	public static int toPlay = 1;
	public static bool isEating = false;
	public static Texture2D[] fingertexture = new Texture2D[10];
	public static int fingerselected = 1;
	public static bool isColored = true;
	public static int inAppCoinsAdded = 0;
	public static int alreadyRated = 0;
	public static int gameWinCounter =0;

	/// <summary>
	/// The multiply and divide by 100 cancel, leaving pWidth / 720 * Screen.width. For example, 360
	/// on a 1440-pixel-wide screen gives 0.5 * 1440 = 720.
	/// </summary>
	public static float getMWidth(float pWidth){
		
		return (((pWidth*100f/720f)/100f)*Screen.width);
		
	}
	
	/// <summary>
	/// This scales against a 1280-high design. The integer literals still give float division
	/// because pHeight is a float. For example, 640 on a 1920-pixel-high screen gives 960.
	/// </summary>
	public static float getMHeight(float pHeight){
		
		return (((pHeight*100/1280)/100)*Screen.height);
		
	}
	
	/// <summary>
	/// This reverses getMWidth, mapping pixels back to 720-based units. For example, 540 on a
	/// 1080-wide screen gives 0.5 * 720 = 360.
	/// </summary>
	public static float getRWidth(float pWidth){
		
		return ((((pWidth*100)/Screen.width)/100)*720);
		
}
	
	/// <summary>
	/// This reverses getMHeight. For example, 960 pixels on a 1920-high screen maps back to 640.
	/// </summary>
	public static float getRHeight(float pHeight){
		
		
		return ((((pHeight*100)/Screen.height)/100)*1280);
	}
}
