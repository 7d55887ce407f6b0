/*
 * Settings panel controls: mute and volume apply to AudioListener and are saved in PlayerPrefs,
 * logout tears down events and the connection before loading the title scene, and Escape asks to
 * quit the app. Controls resync from AudioListener each time the panel is enabled.
 */
using Selrifen;
using FistNet;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameSetting : MonoBehaviour
{
    public Button SettingBtn;
    public Toggle BgmToggle;
    public Slider BgmSlider;
    private bool isShowClose;

    void OnEnable()
    {
        BgmSlider.value = AudioListener.volume;
        BgmToggle.isOn = !AudioListener.pause;
    }
    //暂停 关闭
    public void BgmToggleChange()
    {
        AudioListener.pause = !BgmToggle.isOn;
        // Stores 1 for muted (toggle off) and 0 for sound on.
        PlayerPrefs.SetInt("mute", BgmToggle.isOn ? 0 : 1);
        PlayerPrefs.Save();
    }
    //声音大小
    public void BgmSliderChange()
    {
        AudioListener.volume = BgmSlider.value;
        PlayerPrefs.SetFloat("volume", BgmSlider.value);
        PlayerPrefs.Save();
    }

    public void QuitLoginOnClick()
    {
        MessageBox.ShowMessage("退出登录", "即将退出游戏返回登录页面", MessageBoxButtonChoice.OkAndCancel, QuitLogin);
    }

    public void QuitLogin()
    {
        // Handlers are unregistered before LoginOut is broadcast; then the connection is closed
        // and the Title scene is loaded.
        Singleton<EventManager>.Instance.UnRegisterAll();
        FOTEventDispatch.BroardcastEvent(EventType.LoginOut, null);
        Network.Instance.isLogin = false;
        Network.Instance.GSLink.断开("玩家退出到登录画面");
        SceneManager.LoadScene("Title");
        KTPlayManager.LogOut();
    }

    void Update()
    {
        // isShowClose keeps repeated Escape presses from stacking dialogs; Cancel clears it, and
        // OK disconnects and quits.
        if (Input.GetKeyDown(KeyCode.Escape) && !isShowClose)
        {
            isShowClose = true;
            MessageBox.ShowMessage("提示", "是否确认退出游戏", MessageBoxButtonChoice.OkAndCancel, () => { Network.Instance.isLogin = false; Network.Instance.GSLink.断开("无"); Application.Quit(); }, () => { isShowClose = false; });
        }
    }

    public void 前往客服中心()
    {
        Selrifen.SelrifenSDK.SelrifenSDK.Instance.ShowHelpShift();
    }
}
