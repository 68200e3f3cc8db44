namespace TELVEREN.Game {
  using System;

  using TELVEREN.Foundation;

  using GooglePlayGames;
  using GooglePlayGames.BasicApi;
  using GooglePlayGames.BasicApi.SavedGame;

  using UnityEngine;
  using UnityEngine.SocialPlatforms;

  /// <summary>
  /// Play games open platform API, use Google API to enhance the game
  /// play experience.
  /// The play games supports communities, friend lists, leader boards,
  /// achievements and cloud save archives functions.
  /// </summary>
  public class PlayGamesAPI : MonoBehaviour {

    /// <summary>
    /// The saved game file name.
    /// </summary>
    const string FILE_NAME = "data";

    /// <summary>
    /// Is this object already been initialized?
    /// </summary>
    static bool isInitialized;

    /// <summary>
    /// Gets a value indicating whether this
    /// <see cref="TELVEREN.Game.PlayGamesAPI"/> is authenticating.
    /// </summary>
    /// <value><c>true</c> if is authenticating; otherwise, <c>false</c>.</value>
    static bool isAuthenticating;

    /// <summary>
    /// Gets a value indicating whether this
    /// <see cref="TELVEREN.Game.PlayGamesAPI"/> is authenticated.
    /// </summary>
    /// <value><c>true</c> if is authenticated; otherwise, <c>false</c>.</value>
    static bool isAuthenticated;

    /// <summary>
    /// Is saving game?
    /// </summary>
    static bool isSaving;

    /// <summary>
    /// Play games open platform id.
    /// </summary>
    static string playGamesID;

    /// <summary>
    /// User name.
    /// </summary>
    static string userName;

    /// <summary>
    /// Gets a value indicating whether this
    /// <see cref="TELVEREN.Game.PlayGamesAPI"/> is authenticated.
    /// </summary>
    /// <value><c>true</c> if is authenticated; otherwise, <c>false</c>.</value>
    public static bool IsAuthenticated {
      get {
        return isAuthenticated;
      }
    }

    /// <summary>
    /// Sign-In to play games.
    /// </summary>
    public static void SignIn() {
      // A call made while signed in, or while an Authenticate callback is still pending, returns
      // without starting another sign-in.
      if (isAuthenticated) {
        Log.Trace("Already signed in.");
        return;
      }
      if (isAuthenticating) {
        Log.Trace("There is a sign in process in progress currently.");
        return;
      }
      Log.Trace("Start signing in.");
      // Set before Authenticate, so a call made before the callback runs returns at the check
      // above.
      isAuthenticating = true;
      Social.localUser.Authenticate((bool success) => {
        try {
          // Cleared first in the try, on both success and failure, so an exception later in the
          // callback cannot leave it stuck true.
          isAuthenticating = false;
          if (success) {
            isAuthenticated = true;
            playGamesID = Social.localUser.id;
            userName = Social.localUser.userName;
            Log.Trace(
              "Sign in success. Username = {0}, id = {1}.",
              userName, playGamesID);
          } else {
            Log.Trace("Sign in failed.");
          }
        } catch (System.Exception ex) {
          Log.Error(
            "Play games API authenticate call back exception: {0}.", ex);
        }
      });
    }

    /// <summary>
    /// Sign-Out play games.
    /// </summary>
    public static void SignOut() {
      if (!isAuthenticated) {
        Log.Trace("Sign out failed, is not signed in.");
        return;
      }
      Log.Trace("Start signing out.");
      (Social.Active as GooglePlayGames.PlayGamesPlatform).SignOut();
      // Only the local flag is reset. playGamesID and userName keep their last values until the
      // next successful sign-in.
      isAuthenticated = false;
    }

    /// <summary>
    /// Start this script.
    /// </summary>
    void Start() {
      // isInitialized is static, so only the first PlayGamesAPI instance to start configures the
      // platform, and later instances return here.
      if (PlayGamesAPI.isInitialized) {
        Log.Trace("Play games api is already initialized.");
        return;
      }
      // Set before the try, so a failed initialization is never retried by later instances.
      PlayGamesAPI.isInitialized = true;
      try {
        PlayGamesClientConfiguration config =
          new PlayGamesClientConfiguration.Builder()
          .EnableSavedGames()
          .Build();
        // InitializeInstance comes before Activate, so Social.Active uses this config with saved
        // games enabled. SignIn then authenticates through that platform.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        SignIn();
      } catch (System.Exception ex) {
        Log.Error("Play games API start exception: {0}.", ex);
      }
    }
  }
}
