// Stand-in for PlayFab.PlayFabError and PlayFabErrorCode: the failure a PlayFab call reports.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        /// <summary>
        /// Members count up from 0 here rather than carrying PlayFab's own numeric error codes.
        /// </summary>
        NotAuthenticated,
        AccountNotFound,
        InvalidParams,
        InvalidFacebookToken,
        LinkedAccountAlreadyClaimed,
        AccountAlreadyLinked,
        AccountNotLinked,
        StatisticNotFound
    }

    public class PlayFabError
    {
        public string ApiEndpoint;
        public int HttpCode;
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + Error + " - " + ErrorMessage;
        }
    }
}
