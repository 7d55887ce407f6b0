// Stand-in for the KTPlay community SDK (KTPlay, KTAccountManager, KTUser, KTError): a local,
// always available community. Login makes a user for the game's account; the overlay and sharing
// print what they would show.
using UnityEngine;

/// <summary>
/// Keeps one process-wide user and view state. Show raises the appear and then the disappear
/// callback within the same call, so IsShowing reads false once it returns. The availability and
/// activity callbacks are dropped. Login answers at once without error, and UpdateProfile reports
/// failure with code 1 until a login has stored a user.
/// </summary>
public static class KTPlay
{
    public delegate void KTPlayAvailabilityChangedDelegate(bool isEnabled);
    public delegate void KTPlayActivityStatusDelegate(bool hasNewActivity);
    public delegate void KTViewDidAppearDelegate();
    public delegate void KTViewDidDisappearDelegate();

    static bool s_Showing;
    static KTViewDidAppearDelegate s_OnAppear;
    static KTViewDidDisappearDelegate s_OnDisappear;

    public static bool IsEnabled() => true;
    public static bool IsShowing() => s_Showing;

    /// <summary>Headless there is no overlay to look at, so it opens and closes at once.</summary>
    public static void Show()
    {
        s_Showing = true;
        s_OnAppear?.Invoke();
        Debug.Log("[KTPlay] community view shown and closed");
        s_Showing = false;
        s_OnDisappear?.Invoke();
    }

    public static void SetAvailabilityChangedDelegate(KTPlayAvailabilityChangedDelegate d) { }
    public static void SetActivityStatusChangedDelegate(KTPlayActivityStatusDelegate d) { }
    public static void SetViewDidAppearDelegate(KTViewDidAppearDelegate d) => s_OnAppear = d;
    public static void SetViewDidDisappearDelegate(KTViewDidDisappearDelegate d) => s_OnDisappear = d;
    public static void SetLanguage(string preferredLanguage, string alternateLanguage) => Debug.Log("[KTPlay] language " + preferredLanguage);
    public static void ShareImageToKT(string imagePath, string title, string description) =>
        Debug.Log("[KTPlay] share image " + imagePath + " \"" + title + "\": " + description);
}

public static class KTAccountManager
{
    public delegate void KTLoginDelegate(KTUser user, KTError error);
    public delegate void KTUpdateProfileDelegate(bool isSuccess, KTUser user, KTError error);

    static KTUser s_User;

    public static bool isLoggedIn() => s_User != null;
    public static KTUser CurrentAccount() => s_User;
    public static void Logout() => s_User = null;

    /// <summary>A new user's nickname is "ID" + its user id until the profile is updated.</summary>
    public static void LoginWithGameUser(string gameUserId, KTLoginDelegate callback)
    {
        s_User = new KTUser { userId = gameUserId, gameUserId = gameUserId, nickname = "ID" + gameUserId, loginType = "game", needPresentNickname = true };
        callback(s_User, null);
    }

    public static void UpdateProfile(string nickname, string avatarPath, int gender, KTUpdateProfileDelegate callback)
    {
        if (s_User == null)
        {
            callback(false, null, new KTError { code = 1, description = "not logged in" });
            return;
        }
        s_User.nickname = nickname;
        s_User.headerUrl = avatarPath;
        s_User.gender = gender;
        s_User.isNicknameChanged = true;
        s_User.needPresentNickname = false;
        callback(true, s_User, null);
    }
}

public class KTUser
{
    public string userId, nickname, headerUrl, snsUserId, loginType, gameUserId, scoreTag;
    public int gender;
    public long score, rank, originScore;
    public bool needPresentNickname, isNicknameChanged;
}

public class KTError
{
    public int code;
    public string description;
}
