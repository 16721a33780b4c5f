/*
 * Drives the main menu. Awake unlocks level buttons from saved progress, loads saved gold and
 * opens the saved menu screen. Gold lives in the money property, whose setter saves it, updates
 * every gold label and refreshes the shop views, so every change to money goes through it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {
	
	#region Singleton
	//----------------------------------------------------------
	private static MenuManager _instance;

	public static MenuManager Instance {
		get {
			if( _instance == null ) { _instance = FindObjectOfType<MenuManager>(); }
			return _instance;
		}
	}
	//========================================================== 
	#endregion

    public int[][] allPrices = new int[][]{	new int[]{ 100, 125, 150, 175, 200 },
												new int[]{ 100, 125, 150, 175, 200 },
												new int[]{ 100, 125, 150, 175, 200 },
                                                new int[]{ 100, 125, 150, 175, 200 }    };
    /// <summary>
    /// NonSerialized keeps Unity from storing this array, so the initializer values apply instead
    /// of inspector values.
    /// </summary>
    [System.NonSerialized]
    public int[] weaponPrices = new int[]{ 0, 250, 500, 750, 1000 };

    void Awake() {

        int initMoney = 0;
        int maxLevel = PlayerPrefs.GetInt( "MaxLevel", 1 );
        for( int i = 0; i < levelButtons.Length; i++ ) {
            // Buttons with an index below MaxLevel are open: with MaxLevel 3, buttons 0 to 2 are
            // usable and the rest show locked content.
            levelButtons[i].lockedContent.SetActive( i >= maxLevel );
            levelButtons[i].openedContent.SetActive( i < maxLevel );
            levelButtons[i].targetButton.interactable = i < maxLevel;
        }

        // Assigning through the property also runs RefreshShopView, so parentStats and weaponView
        // must already be set in Awake.
        money = PlayerPrefs.GetInt( "Gold", initMoney );

        for( int i = 0; i < screens.Length; i++ ) {
            screens[i].SetActive( i == PlayerPrefs.GetInt( "MenuWindowN", 0 ) );
        }

        // Resetting to 0 means a stored screen index is used for one menu load only.
        PlayerPrefs.SetInt( "MenuWindowN", 0 );
    }
	
	public GameObject[] screens;
	public Text[] totalMoneys;
    public LevelButton[] levelButtons;
    public GameObject parentStats;
	private List<StatView> allStats;

	public WeaponView weaponView;

	private int _money;
	public int money {
		get { return _money; }
		set {
			_money = value;
			PlayerPrefs.SetInt( "Gold", value );
			foreach( Text t in totalMoneys ) {
				t.text = value.ToString();
			}
			RefreshShopView();
		}
	}

	private void RefreshShopView() {
		// StatViews are collected once, on the first refresh.
		if( allStats == null ) {
    		allStats = parentStats.GetComponentsInChildren<StatView>().ToList();
  		}
  		allStats.ForEach( s => { s.Refresh(); } );
  		weaponView.Refresh();
	}

	public void SelectLevel( int index ) {
		PlayerPrefs.SetInt( "Level", index );
		LANRIDORFlurry.Instance.pSetEventStr( "Start Level " + index );
        // The chosen level reaches the next scene only through the Level preference.
        Application.LoadLevel( 1 );
	}

	public void CheatReset() {
		PlayerPrefs.DeleteAll();
		Application.LoadLevel( 0 );
	}
	public void CheatMoney() {
		money += 5000;
	}

	public void RewardMoney() {
        money += 100;
        LANRIDORFlurry.Instance.pSetEventStr( "Gold Earned Shop" );
    }
	
}
