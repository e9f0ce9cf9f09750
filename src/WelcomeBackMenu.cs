/*
 * Shows the time offline, the sectors traveled and the earnings on return, then pays them out
 * through a reward notification. SetParameters must run before any button is clicked, because the
 * buttons read the stored earnings. With ads enabled, the player can watch a rewarded ad for
 * double earnings or collect them plainly; with ads disabled, a single button collects double.
 * After the notification, ShowBuySomethingMenuMaybe may randomly offer a purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class WelcomeBackMenu : Menu {

	public static WelcomeBackMenu instance;

	GameObject adsEnabledParts;
	GameObject adsDisabledParts;

	private bool isLookingAtDisableAdsOnStore;

	IxdeniaNumber earnings;

	public GameObject raysBackground;

	public static StoreItemPanel disableAdsItemPanel;

	public override void Init( ) {
		base.Init( );

		adsEnabledParts = FindGameObject( "AdsEnabledParts" );
		adsDisabledParts = FindGameObject( "AdsDisabledParts" );

		AddButtonClickListener(
			"AdsEnabledParts/WatchAdButton",
			( ) => {
				// Only the first callback acts. The other two do nothing, so the menu stays open
				// unless that first callback runs.
				IxdeniaAds.ShowRewardedAd(
					( ) => {
						Proxy.instance.AfterDoubleEarningsVideoOrClaimX2( );
						Hide( );
						// The purchase offer is chained as the notification's callback, so it
						// comes after the money is shown.
						Proxy.instance.ShowMoneyRewardNotification( earnings * 2f, ShowBuySomethingMenuMaybe );
					},
					( ) => { },
					( ) => { }
				);
			}
		);

		AddButtonClickListener(
			"AdsEnabledParts/CollectButton",
			( ) => {
				Proxy.instance.OnNoDoubleEarnings( );
				Hide( );
				Proxy.instance.ShowMoneyRewardNotification( earnings, ShowBuySomethingMenuMaybe );
			}
		);

		AddButtonClickListener(
			"AdsDisabledParts/CollectX2Button",
			( ) => {
				Proxy.instance.AfterDoubleEarningsVideoOrClaimX2( );
				Hide( );
				Proxy.instance.ShowMoneyRewardNotification( earnings * 2f, ShowBuySomethingMenuMaybe );
			}
		);
		AddButtonClickListener(
			"AdsEnabledParts/DisableAdsButton",
			( ) => {
				// Relies on the static disableAdsItemPanel having been assigned before this click.
				disableAdsItemPanel.OnBuyButtonClick( );
			}
		);
	}

	public void SetParameters( float timeOffline, IxdeniaNumber earnings, int sectorsAdvanced ) {
		// Time Offline
		Dictionary<string, string> tagsAndValues = new Dictionary<string, string>( );
		tagsAndValues["TIME"] = GetTimeString( timeOffline );
		string textToDisplay = Localization.GetText( "TIME_OFFLINE", tagsAndValues );
		SetText( "CommonParts/TimeOfflineText", textToDisplay );

		// You traveled ZONES zones
		tagsAndValues = new Dictionary<string, string>( );
		tagsAndValues["ZONES"] = sectorsAdvanced.ToString( );
		textToDisplay = Localization.GetText( "YOU_TRAVELED", tagsAndValues );
		SetText( "CommonParts/YouTraveledText", textToDisplay );

		SetText( "CommonParts/EarningsText", "$" + earnings.ToFormattedString( ) );

		// Kept for the button callbacks, which pay this amount or twice it.
		this.earnings = earnings;
	}

	string GetTimeString( float time ) {
		float ONE_SECOND_TO_SECONDS = 1f;
		float ONE_MINUTE_TO_SECONDS = 60f;
		float ONE_HOUR_TO_SECONDS = ONE_MINUTE_TO_SECONDS * 60f;
		float ONE_DAY_TO_SECONDS = ONE_HOUR_TO_SECONDS * 24f;
		string returnString = string.Empty;
		// Beyond the idle cap, the cap itself is reported in hours with a "more than" prefix.
		if ( time > OfflineModel.GetMaxIdleTime( ) ) {
			returnString = Localization.GetText( "MORE_THAN" , true) + " " + GetTimeString( OfflineModel.GetMaxIdleTime( ), ONE_HOUR_TO_SECONDS, "HOUR" );
		} else if ( time > ONE_DAY_TO_SECONDS ) {
			returnString = GetTimeString( time, ONE_DAY_TO_SECONDS, "DAY" );
		} else if ( time > ONE_HOUR_TO_SECONDS ) {
			returnString = GetTimeString( time, ONE_HOUR_TO_SECONDS, "HOUR" );
		} else if ( time > ONE_MINUTE_TO_SECONDS ) {
			returnString = GetTimeString( time, ONE_MINUTE_TO_SECONDS, "MINUTE" );
		} else {
			returnString = GetTimeString( time, ONE_SECOND_TO_SECONDS, "SECOND" );
		}
		return returnString;
	}
	string GetTimeString( float timeInSeconds, float oneUnitInSeconds, string unitLocalizationKey ) {
		string returnString;
		float unitCount = timeInSeconds / oneUnitInSeconds;
		// The plural key is used only above 1, so 1.0 and 0.5 keep the singular key.
		if ( unitCount > 1f ) {
			unitLocalizationKey += "S";
		}
		// Always shows one decimal place.
		returnString = unitCount.ToString( "f1" ) + " " + Localization.GetText( unitLocalizationKey, true );
		return returnString;
	}

	override protected bool HasScroll( ) {
		return false;
	}

	public override void Show( ) {
		base.Show( );
		adsDisabledParts.SetActive( StorageManager.data.disableAds );
		adsEnabledParts.SetActive( !StorageManager.data.disableAds );
		// The layout methods also move the panel vertically to fit the active set of parts.
		if ( StorageManager.data.disableAds ) {
			TransformToAdsDisabledMode( );
		} else {
			TransformToAdsEnabledMode( );
		}

		AudioManager.PlaySound( SoundEffectName.welcome_back );
		isLookingAtDisableAdsOnStore = false;
	}

	public bool IsLookingAtDisableAdsOnStore( ) {
		return isLookingAtDisableAdsOnStore;
	}

	void ShowBuySomethingMenuMaybe( ) {
		Debug.Log( "ShowBuySomethingMenuMaybe" );
		// Relative weights give roughly 15% pack, 15% drone bundle and 70% nothing. A pack offers
		// the starter pack first, then the epic pack, and nothing if both are owned. The drone
		// bundle is offered only to players with no drone.
		if ( Proxy.instance.GetSector( ) >= ModelConfiguration.data.MIN_SECTOR_TO_SHOW_SPECIAL_MENU ) {
			var weights = new List<float>( ) {
				15f,
				15f,
				70f
			};
			var types = new List<string>( ) {
				"pack",
				"droneBundle",
				"nothing"
			};
			var thingToShow = IxdeniaUtils.mGetRandomListElementFromFrequencies<string>( types, weights );
			if ( thingToShow == "pack" ) {
				if ( !StorageManager.data.hasStarterPack ) {
					BuyStarterPackMenu.instance.Show( );
				} else if ( !StorageManager.data.hasEpicPack ) {
					BuyEpicPackMenu.instance.Show( );
				}
			} else if ( thingToShow == "droneBundle" ) {
				if ( !DroneManager.instance.HasAnyDrone( ) ) {
					BuyDroneBundleMenu.instance.Show( );
				}
			}
		}

		// Runs whether or not an offer was shown, clearing the notification menu's OK callback.
		NotificationMenu.instance.ClearOkCallback( );
	}

	public void TransformToAdsDisabledMode( ) {
		adsDisabledParts.SetActive( true );
		adsEnabledParts.SetActive( false );
		IxdeniaUtils.SetAnchoredY( this.transform, -52f );
	}

	public void TransformToAdsEnabledMode( ) {
		adsDisabledParts.SetActive( false );
		adsEnabledParts.SetActive( true );
		IxdeniaUtils.SetAnchoredY( this.transform, 14f );
	}
}
