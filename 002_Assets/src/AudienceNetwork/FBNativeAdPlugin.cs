/*
 * Callback delegates for native ad events: plain and error callbacks, a validation callback that
 * receives a bool success, and internal variants that add an int uniqueId.
 */
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);
    public delegate void FBNativeAdHandlerValidationCallback(bool success);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
}
