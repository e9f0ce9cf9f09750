/*
 * The abstract base for a boost. It reads its name and price from configuration, and on PostInit
 * resumes any saved remaining time. Subclasses define activation and the active check.
 */
using UnityEngine;

public abstract class Boost : IxdeniaBehaviour {

	public	BoostType	TYPE;
	public	string	NAME;
	public	BoostPriceType	PRICE_TYPE;
	public	int	GEMS_PRICE;

	public virtual void FetchValues( ) {
		NAME = Localization.GetText( "BOOST_NAME_" + TYPE, true );
		// WeaponsBoost is paid for with a video; every other boost costs gems read from
		// configuration.
		if ( TYPE == BoostType.WeaponsBoost ) {
			PRICE_TYPE = BoostPriceType.Video;
			GEMS_PRICE = 0;
		} else {
			PRICE_TYPE = BoostPriceType.Gems;
			GEMS_PRICE = ModelConfiguration.data.GetValueByName<int>( "BOOST_PRICE_" + TYPE.ToString( ) );
		}
	}

	public abstract string GetDescriptionText( );

	public void PostInit( ) {
		// A positive saved remaining time resumes the boost without playing a sound.
		float timeLeft = StorageManager.data.boostTimesLeft[TYPE];
		if ( timeLeft > 0 ) {
			Activate( timeLeft, false );
		}
		// With ads disabled, video-priced boosts are activated indefinitely and silently.
		if ( PRICE_TYPE == BoostPriceType.Video && StorageManager.data.disableAds ) {
			Activate( float.PositiveInfinity, true );
		}
	}

	public abstract void Activate( float timeLeft, bool playSound = true );

	public abstract bool IsActivated( );
}
