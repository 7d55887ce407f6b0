/// <summary>
/// Named stages of application startup and login, with success and fail pairs where a stage can
/// fail. They run from app startup and SDK setup through the downloads to server list, role
/// creation and game entry.
/// </summary>
public enum GameInfoCollect
{
    None,
    APPStartupSuccess,
    InitSDKSuccess,
    InitSDKFail,
    BuglySDKSuccess,
    BuglySDKFail,
    KTPlaySDKSuccess,
    KTPlaySDKFail,
    ResourceTransferSuccess,
    ResourceTransferFail,
    AnalysisXML,
    DownloadXMLSuccess,
    DownloadXMLFail,
    DownloadMapSuccess,
    DownloadMapFail,
    DecompressionFileSuccess,
    decompressionFileFail,
    TestingUpdateSuccess,
    TestingUpdateFail,
    DownloadConfigSuccess,
    DownloadConfigFail,
    StartSDKLand,
    LandSDK,
    ReqServerList,
    ReqServerListSuccess,
    ReqServerListFail,
    ConnectGSSuccess,
    ConnectGSFail,
    EnterValidationSuccess,
    EnterValidationFail,
    CreateRoleSuccess,
    EnterGameSuccess
}
