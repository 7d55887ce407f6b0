/*
 * Wraps the KTPlay SDK in static helpers so other game code never calls the SDK directly. Show
 * opens the overlay and then calls LoginKT, which signs in with Player.登录账号 only when no account
 * is logged in. The login callback checks the returned nickname and may call UpdateAccountInfo,
 * whose own callback only logs the outcome. The component instance does one thing: in Start it
 * registers view show and hide handlers, which are empty. Availability, activity, sharing and
 * language calls just forward to the SDK with values taken from game settings.
 */
using UnityEngine;

public class KTPlayManager : MonoBehaviour
{
    private void Awake()
    {
    }

    /// <summary>
    /// Login callback. User and error are checked independently, so a call carrying both logs both
    /// and a call carrying neither does nothing.
    /// </summary>
    private static void HandleKTLoginDelegate(KTUser user, KTError error)
    {
        if (user != null)
        {
            // A nickname equal to "ID" followed by the user id is treated as unchanged. For
            // example, userId "123" with nickname "ID123" triggers a profile update with
            // Player.名称, while "ID124" or any other name leaves the profile alone.
            if ("ID" + user.userId == user.nickname)
            {
                UpdateAccountInfo();
            }

            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.userId = " + user.userId);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.headerUrl = " + user.headerUrl);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.nickname = " + user.nickname);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.gender = " + user.gender);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.score = " + user.score);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.rank = " + user.rank);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.snsUserId = " + user.snsUserId);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.loginType = " + user.loginType);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.gameUserId = " + user.gameUserId);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.scoreTag = " + user.scoreTag);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.originScore = " + user.originScore.ToString());
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.needPresentNickname = " + user.needPresentNickname);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, user.isNicknameChanged = " + user.isNicknameChanged);
        }

        if (error != null)
        {
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, error.code = " + error.code);
            UnityEngine.Debug.Log("[------Unity------] LoginWithGameUser, error.description = " + error.description);
        }
    }

    /// <summary>
    /// Callback for UpdateAccountInfo. It only writes log lines and changes no game state.
    /// </summary>
    private static void HandleKTUpdateProfileDelegate(bool isSuccess, KTUser user, KTError error)
    {
        if (isSuccess)
        {
            if (user != null)
            {
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.userId = " + user.userId);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.headerUrl = " + user.headerUrl);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.nickname = " + user.nickname);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.gender = " + user.gender);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.score = " + user.score);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.rank = " + user.rank);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.snsUserId = " + user.snsUserId);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.loginType = " + user.loginType);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.gameUserId = " + user.gameUserId);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.scoreTag = " + user.scoreTag);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.originScore = " + user.originScore.ToString());
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.needPresentNickname = " + user.needPresentNickname);
                UnityEngine.Debug.Log("[------Unity------] UpdateProfile, user.isNicknameChanged = " + user.isNicknameChanged);
            }
            else
            {
                UnityEngine.Debug.Log("[------Unity------] AccountManager UpdateProfile::: no user ");
            }
        }
        else
        {
            UnityEngine.Debug.Log("[------Unity------] UpdateProfile, error.code = " + error.code);
            UnityEngine.Debug.Log("[------Unity------] UpdateProfile, error.description = " + error.description);
        }
    }

    /// <summary>
    /// The next three methods are thin pass-throughs so callers need no direct reference to
    /// KTAccountManager.
    /// </summary>
    public static void LogOut()
    {
        KTAccountManager.Logout();
    }

    public static bool IsLogin()
    {
        return KTAccountManager.isLoggedIn();
    }

    public static KTUser GetKTAccount()
    {
        return KTAccountManager.CurrentAccount();
    }

    public static void LoginKT()
    {
        // This early return makes LoginKT safe to call on every Show: a repeat call starts no
        // second login while an account is active.
        if (IsLogin())
            return;

        // The result arrives asynchronously in HandleKTLoginDelegate, not as a return value.
        KTAccountManager.LoginWithGameUser(Player.登录账号, HandleKTLoginDelegate);
    }

    private void OnKTPlayHide()
    {
    }

    private void OnKTPlayShow()
    {
    }

    /// <summary>
    /// Only the latest registration is passed on. Nothing here keeps earlier delegates.
    /// </summary>
    public static void SetActivityStatusChangedDelegate(KTPlay.KTPlayActivityStatusDelegate delegateMethod)
    {
        KTPlay.SetActivityStatusChangedDelegate(delegateMethod);
    }

    public static void SetAvailabilityChangedDelegate(KTPlay.KTPlayAvailabilityChangedDelegate delegateMethod)
    {
        // The delegate is invoked at once with the current enabled state, so the caller can set up
        // its UI before the first change event arrives.
        delegateMethod(KTPlay.IsEnabled());
        KTPlay.SetAvailabilityChangedDelegate(delegateMethod);
    }

    public static void ShareImageToKT()
    {
        // Sharing is skipped silently when KTPlay is disabled.
        if (!KTPlay.IsEnabled())
            return;

        // The image is expected at this fixed file name under persistentDataPath. Its presence is
        // not checked here, so some other code must save the screenshot first.
        var path = Application.persistentDataPath + "/pic_share.png";
        KTPlay.ShareImageToKT(path, "This is title", "This is my unity picture!");
    }

    public static void Show()
    {
        // The overlay is opened only once while visible. Login is attempted only after a
        // successful open, so a disabled SDK never triggers a login.
        if (KTPlay.IsEnabled() && !KTPlay.IsShowing())
        {
            KTPlay.Show();
            LoginKT();
        }
    }

    public static void UpdateAccountInfo()
    {
        // Player.名称 is sent with an empty string and 0 for the other arguments. The outcome is
        // reported to HandleKTUpdateProfileDelegate.
        KTAccountManager.UpdateProfile(Player.名称, string.Empty, 0, HandleKTUpdateProfileDelegate);
    }

    public static void UpdateKTLanguage()
    {
        // The initial value and the default branch both give "zh-CN", so any enum value not listed
        // falls back to Chinese.
        var language = "zh-CN";
        switch (ClientSetting.Language)
        {
            case FistNet.LanguageEnum.Language_CN:
                language = "zh-CN";
                break;
            case FistNet.LanguageEnum.Language_EN:
                language = "en";
                break;
            case FistNet.LanguageEnum.Language_FR:
                language = "fr";
                break;
            case FistNet.LanguageEnum.Language_DE:
                language = "de";
                break;
            case FistNet.LanguageEnum.Language_RU:
                language = "ru";
                break;
            default:
                language = "zh-CN";
                break;
        }

        // The second argument is null, so no second language is passed to the SDK.
        KTPlay.SetLanguage(language, null);
    }

    private void Start()
    {
        // The handlers are registered in Start rather than Awake, which is empty, so they are only
        // set once this component is active in a scene.
        KTPlay.SetViewDidAppearDelegate(OnKTPlayShow);
        KTPlay.SetViewDidDisappearDelegate(OnKTPlayHide);
    }

    private void Update()
    {
    }
}
