/// <summary>
/// Enumerates the two app types a build can be configured as.
/// </summary>
public enum AppType {
    GooglePlay_iOsFree, Amazon_iOsFull
}
