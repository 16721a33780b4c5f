/*
 * Declares the contract for an ad source: a caller invokes Request with the ids and a preview
 * string, and the result arrives through either OnSuccess with AdmanData or OnFail with a message.
 */
namespace Adman {
  public enum TagName {
    CompanionAds, Duration, Impression, Creative,
    TrackingEvents, StaticResource, MediaFiles, Extensions
  };

  public delegate void OnSuccessDelegate(AdmanData data);
  public delegate void OnErrorDelegate(string msg);

  public interface IAdmanSource {
    event OnSuccessDelegate OnSuccess;
    event OnErrorDelegate OnFail;
    void Request(AdmanId id, UserId userId, string preview);
  }
}
