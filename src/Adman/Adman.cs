namespace Adman {
  /// <summary>
  /// This delegate is for tracking state changes for any Adman instance.
  /// </summary>
  public delegate void StateChangedDelegate(AdmanState state);

  /// <summary>
  /// This delegate is for tracking player progress changes for any Adman instance.
  /// </summary>
  public delegate void ChangeProgressDelegate(float position, float length);
	
  /// <summary>
  /// Banner callbacks come in two forms, one without data and one carrying a single string.
  /// </summary>
  public delegate void BannerEmptyDelegate();
  public delegate void BannerStringDelegate( string val );
    
  /// <summary>
  /// Values are implicit ordinals. Declaration order does not follow playback order, since the
  /// quartile states come before ReadyForPlayback.
  /// </summary>
  public enum AdmanState {
    Initial,
    FetchingInfo,
    FirstQuartile,
    Midpoint,
    SecondQuartile,
    ThirdQuartile,
    ReadyForPlayback,
    MissingAd,
    PlaybackAction,
    Playing,
    Rewind,
    Paused,
    Impression,
    PlaybackStarted,
    PlaybackResumed,
    PlaybackStopped,
    PlaybackCompleted,
    Error
  };
}
