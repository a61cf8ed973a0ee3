/*
 * Static event hub: each event starts with an empty delegate, and since outside code can only add
 * or remove handlers, every raise method can invoke without a null check even with no subscribers.
 */
using System;

namespace TeltaNex
{
    /// <summary>
    /// Inherits Singleton, but every member is static, so callers use the type name.
    /// </summary>
    public class GameEvents : Singleton<GameEvents>
    {
        public static event Action OnCashCountChanged = delegate { };
        public static event Action OnCoinCountChanged = delegate { };
        public static event Action OnStateChanged = delegate { };
        public static event Action OnLevelUp = delegate { };
        public static event Action OnWicketCountChanged = delegate { };
        public static event Action<Shot> OnShotHit = delegate { };
        public static event Action OnChallengeComplete = delegate { };
        public static event Action OnIAPpurchased = delegate { };

        public static event Action OnGooglePlayLogin = delegate { }, OnGooglePlayLogout = delegate { };
        public static event Action OnFacebookLogin = delegate { }, OnFacebookLogout = delegate { };
       

        /// <summary>
        /// Each raise method invokes its event on the caller's thread, so all handlers run before
        /// it returns.
        /// </summary>
        public static void FacebookLogin() => OnFacebookLogin();

        public static void FaebookLogout() => OnFacebookLogout();

        public static void PlayGamesLogin() => OnGooglePlayLogin();

        public static void PlayGamesLogout() => OnGooglePlayLogout();

        public static void IAPPurchased() => OnIAPpurchased();
        public static void CashCountChanged() => OnCashCountChanged();
        public static void CoinCountChanged() => OnCoinCountChanged();
        public static void StateChanged() => OnStateChanged();
        public static void ShotHit(Shot shot) => OnShotHit(shot);
        public static void LevelUp() => OnLevelUp();
        /// <summary>
        /// BallCountChanged raises OnWicketCountChanged.
        /// </summary>
        public static void BallCountChanged() => OnWicketCountChanged();
        public static void ChallengeComplete() => OnChallengeComplete();

    }
}
