// Stand-in for the PlayFab.ClientModels account link and unlink models.
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
    public class LinkFacebookAccountRequest : PlayFabRequestCommon
    {
        public string AccessToken;
        public bool ForceLink;
    }

    public class LinkFacebookAccountResult : PlayFabResultCommon { }

    public class UnlinkFacebookAccountRequest : PlayFabRequestCommon { }

    public class UnlinkFacebookAccountResult : PlayFabResultCommon { }

    public class LinkCustomIDRequest : PlayFabRequestCommon
    {
        public string CustomId;
        public bool ForceLink;
    }

    public class LinkCustomIDResult : PlayFabResultCommon { }

    public class UnlinkCustomIDRequest : PlayFabRequestCommon
    {
        public string CustomId;
    }

    public class UnlinkCustomIDResult : PlayFabResultCommon { }

    public class LinkAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string AndroidDevice;
        public string AndroidDeviceId;
        public string OS;
        public bool ForceLink;
    }

    public class LinkAndroidDeviceIDResult : PlayFabResultCommon { }

    public class UnlinkAndroidDeviceIDRequest : PlayFabRequestCommon
    {
        public string AndroidDeviceId;
    }

    public class UnlinkAndroidDeviceIDResult : PlayFabResultCommon { }

    public class LinkIOSDeviceIDRequest : PlayFabRequestCommon
    {
        public string DeviceId;
        public string DeviceModel;
        public string OS;
        public bool ForceLink;
    }

    public class LinkIOSDeviceIDResult : PlayFabResultCommon { }

    public class UnlinkIOSDeviceIDRequest : PlayFabRequestCommon
    {
        public string DeviceId;
    }

    public class UnlinkIOSDeviceIDResult : PlayFabResultCommon { }

    public class GetPlayFabIDsFromFacebookIDsRequest : PlayFabRequestCommon
    {
        public System.Collections.Generic.List<string> FacebookIDs;
    }

    public class FacebookPlayFabIdPair
    {
        public string FacebookId;
        public string PlayFabId;
    }

    public class GetPlayFabIDsFromFacebookIDsResult : PlayFabResultCommon
    {
        public System.Collections.Generic.List<FacebookPlayFabIdPair> Data;
    }

    public class GetPhotonAuthenticationTokenRequest : PlayFabRequestCommon
    {
        public string PhotonApplicationId;
    }

    public class GetPhotonAuthenticationTokenResult : PlayFabResultCommon
    {
        public string PhotonCustomAuthenticationToken;
    }
}
