/*
 * Runs the settings screen: sound, music and vibration switches, volume sliders, location, contact
 * info, gift-code exchange and an about page. Init resolves the widgets by path under content,
 * picks the about page and more-games button by channel, wires handlers through BindEvent and
 * restores saved volumes. Show then pushes the cached switch states into the toggles. Handlers
 * write straight to SoundManage and DataHelper, so changes apply and persist at once. Sub-panels
 * are child objects switched on and off, and Back will not close the view while the contact,
 * exchange or location panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ViewSetting : View {

    /// <summary>
    /// Switch states are read from SoundManage once in Init and kept in step by the toggle
    /// handlers, so RefreshData shows the last choice made on this screen.
    /// </summary>
    private bool b_Music;
    private bool b_SoundEffect;
    private bool b_Vibrate;

    private Button btn_exit;
    private Button btn_locate;       //定位按钮
    private Button btn_contact;      //联系我们
    private Button btn_gift;         //礼品兑换
    private Button btn_about;        //关于
    private Button btn_switchAccount;//切换账号
    private Button btn_moreGame;     //更多游戏
    private Toggle tog_music;
    private Toggle tog_sound;
    private Toggle tog_shake;
    private Slider slider_music;
    private Slider slider_sound;
    private Text txt_location;
    private Text txt_loginTip;

    //联系我们相关
    private Text txt_id;                //玩家ID
    private Text txt_version;           //游戏版本号
    private GameObject panel_contact;   //联系我们界面
    private Text txt_notice_2;

    //关于界面
    private GameObject panel_about;     //关于界面
    private GameObject panel_about_ct;  //关于界面（CT包）
    private GameObject panel_about_other;//关于界面（其他渠道包）

    //兑换码
    private GameObject panel_exchange;
    private InputField input_exchange;
    private Button btn_exchange;

    //定位相关
    private GameObject panel_locate;    //定位界面
    private Text txt_locate_location;   //定位的位置
    private Button btn_locate_Again;    //重新定位按钮
    private Button btn_locate_use;      //定位并使用按钮

    private float time = 0.3f;

    public override void Init() {
        b_Music = SoundManage.isBGMEnable();
        b_SoundEffect = SoundManage.isSoundEnable();
        b_Vibrate = SoundManage.isVibrateEnable();
        //初始化View
        btn_exit = transform.Find("content/exit").GetComponent<Button>();
        btn_locate = transform.Find("content/location_setting/btn_locate").GetComponent<Button>();
        btn_contact = transform.Find("content/btns/btn_contact").GetComponent<Button>();
        btn_gift = transform.Find("content/btns/btn_exchange").GetComponent<Button>();
        btn_about = transform.Find("content/btns/btn_about").GetComponent<Button>();
        btn_switchAccount = transform.Find("content/account/btn_switchAccount").GetComponent<Button>();
        tog_music = transform.Find("content/music_setting/Toggle").GetComponent<Toggle>();
        tog_sound = transform.Find("content/sound_setting/Toggle").GetComponent<Toggle>();
        tog_shake = transform.Find("content/shake_setting/Toggle").GetComponent<Toggle>();
        slider_music = transform.Find("content/music_setting/Slider").GetComponent<Slider>();
        slider_sound = transform.Find("content/sound_setting/Slider").GetComponent<Slider>();
        txt_location = transform.Find("content/location_setting/txt_locate").GetComponent<Text>();
        txt_loginTip = transform.Find("content/account/txt_accountTip").GetComponent<Text>();

        panel_contact = transform.Find("content/contact").gameObject;
        txt_id = panel_contact.transform.Find("txt_id").GetComponent<Text>();

        panel_exchange = transform.Find("content/exchange").gameObject;

        panel_locate = transform.Find("content/location").gameObject;
        input_exchange = transform.Find("content/exchange/Input").GetComponent<InputField>();
        btn_exchange = transform.Find("content/exchange/btn_exchange").GetComponent<Button>();
        txt_locate_location = transform.Find("content/location/txt_location").GetComponent<Text>();
        btn_locate_Again = transform.Find("content/location/btn_again").GetComponent<Button>();
        btn_locate_use = transform.Find("content/location/btn_use").GetComponent<Button>();

        panel_about = transform.Find("content/about").gameObject;
        txt_version = transform.Find("content/txt_version").GetComponent<Text>();
        txt_version.text = "版本号：" + Application.version;
        panel_about_ct = panel_about.transform.Find("about_ct").gameObject;
        panel_about_other = panel_about.transform.Find("about").gameObject;

        // Below, only the "ct" channel gets the more-games button with its listener and the
        // about_ct page; any other channel hides the button and shows the plain about page.
        btn_moreGame = transform.Find("content/btns/btn_moreGame").GetComponent<Button>();

        //状态初始化
        if (DataAppInfo.channelId.Equals("ct")) {
            panel_about_ct.transform.Find("txt_version").GetComponent<Text>().text = Application.version;
            btn_moreGame.onClick.AddListener(ClickBtn_MoreGame);
            btn_moreGame.gameObject.SetActive(true);
            panel_about_ct.SetActive(true);
            panel_about_other.SetActive(false);
        } else {
            btn_moreGame.gameObject.SetActive(false);
            panel_about_ct.SetActive(false);
            panel_about_other.SetActive(true);
        }
        BindEvent();

        // Both volumes default to 0.5 when nothing is saved; these keys must match the ones
        // written in onSliderChange_music and onSliderChange_sound.
        float soundValue = DataHelper.LoadFloat("BGM_SOUND_VOLUME", 0.5f);
        float musicValue = DataHelper.LoadFloat("BGM_MUSIC_VOLUME", 0.5f);
        // The handlers are already bound, but a slider raises onValueChanged only when its value
        // changes, so the explicit SetBGMVolume and SetSoundVolume calls below make sure the
        // loaded volumes apply even when a slider already held them.
        slider_sound.value = soundValue;
        slider_music.value = musicValue;
        SoundManage.SetBGMVolume(musicValue);
        SoundManage.SetSoundVolume(soundValue);

    }

    private void BindEvent() {
        btn_exit.onClick.AddListener(Back);
        btn_locate.onClick.AddListener(onClickLocation);
        btn_contact.onClick.AddListener(OpenPanel_contact);
        btn_gift.onClick.AddListener(OpenPanel_exchange);
        btn_switchAccount.onClick.AddListener(ClickBtn_SwitchAccount);
        btn_about.onClick.AddListener(OpenPanel_about);
        tog_music.onValueChanged.AddListener(onTogChange_music);
        tog_sound.onValueChanged.AddListener(onTogChange_sound);
        tog_shake.onValueChanged.AddListener(onTogChange_shake);
        slider_music.onValueChanged.AddListener(onSliderChange_music);
        slider_sound.onValueChanged.AddListener(onSliderChange_sound);
        btn_exchange.onClick.AddListener(ClickBtnExchange);
        btn_locate_Again.onClick.AddListener(ClickBtn_LocateAgain);
        btn_locate_use.onClick.AddListener(ClickBtn_LocateUse);
    }


    // 刷新面板数据
    public override void Show() {
         base.Show();
        RefreshData();
    }

    /// <summary>
    /// Assigning isOn fires the toggle handlers when the state differs, which sends the same mute
    /// and vibrate settings to SoundManage again.
    /// </summary>
    private void RefreshData() {
        tog_music.isOn = b_Music;
        tog_sound.isOn = b_SoundEffect;
        tog_shake.isOn = b_Vibrate;
        
        txt_location.text = Player.Province + Player.City;
        txt_locate_location.text = Player.Province + Player.City;
    }

    /// <summary>
    /// Does nothing without a network. Otherwise a busy ring covers the wait. On failure a message
    /// is shown, closing it hides the location panel, and the use button is disabled. On success
    /// the found place is shown and the panel opened. Only the panel label changes here;
    /// txt_location is updated on the next RefreshData.
    /// </summary>
    void onClickLocation() {
        if (!NetHelper.HasNet) {return;}
        ViewWidget.ShowRing(true);
        LBS.StartLocation(()=> {
            ViewWidget.ShowRing(false);
            if (LBS.Error) {
                ViewMsg.Open("定位失败", "提示",()=> { panel_locate.SetActive(false); });
                btn_locate_use.enabled = false;
            } else {
                txt_locate_location.text = LBS.Province + LBS.City;
                btn_locate_use.enabled = true;
                panel_locate.SetActive(true);
            }
        });
    }

    //关闭定位
    public void ClosePanel_locate() {
        panel_locate.SetActive(false);
    }

    //打开联系我们页面
    void OpenPanel_contact() {
        panel_contact.SetActive(true);
        // The ID is written on every open, so a change to Player.UserID shows the next time the
        // panel opens.
        txt_id.text = "玩家ID:" + Player.UserID;
    }

    //关闭联系我们页面
    public void ClosePanel_contact() {
        panel_contact.SetActive(false);
    }

    //打开兑换码页面
    void OpenPanel_exchange() {
        // The input is cleared on each open so that a code typed earlier does not carry over.
        input_exchange.text = string.Empty;
        panel_exchange.SetActive(true);
    }
    //关闭兑换码页面
    public void ClosePanel_exchange() {
        panel_exchange.SetActive(false);
    }

    void OpenPanel_about() {
        panel_about.SetActive(true);
    }

    //关闭关于页面
    public void ClosePanel_about() {
        panel_about.SetActive(false);
    }

    //打开礼品兑换界面
    void ClickGiftExchange() {
        panel_exchange.SetActive(true);
        input_exchange.text = string.Empty;
    }
    //请求兑换
    void ClickBtnExchange() {
        string exchangeCode = input_exchange.text;
        // Null or empty input stops here with a prompt and sends no request; input made only of
        // spaces still goes through.
        if (string.IsNullOrEmpty(exchangeCode)) {
                ViewMsg.Open("请输入兑换码", "提示");
            return;
        }
        // The panel closes only through the callback handed to ExchangeReq, so it stays open until
        // DataProp invokes it.
        DataProp.ExchangeReq(exchangeCode, () => {
            panel_exchange.SetActive(false);
        });
    }

    //切换登录
    void ClickBtn_SwitchAccount() {
        Debug.LogError("onClickedSwitchAccount");
    }

    //重新定位
    void ClickBtn_LocateAgain() {
        // Reuses the whole location flow, including the network check and the panel handling.
        onClickLocation();
    }

    //更新定位
    void ClickBtn_LocateUse() {
        // The panel closes and the success message appears only once Player.ChangeLocation invokes
        // its callback.
        Player.ChangeLocation(()=> {
            ClosePanel_locate();
            ViewMsg.Open("位置更新成功!", "提示");
        });
    }

    //打开更多游戏界面
    void ClickBtn_MoreGame() {
        AndroidInterface.Instance.MoreGame();
    }

    //切换音乐开关
    void onTogChange_music(bool value) {
        b_Music = value;
        // The toggle means enabled, so its value is inverted into a mute flag.
        SoundManage.SetBGMMute(!b_Music);
    }

    //切换音效开关
    void onTogChange_sound(bool value) {
        b_SoundEffect = value;
        SoundManage.SetSoundMute(!b_SoundEffect);
    }

    //切换震动开关
    void onTogChange_shake(bool value) {
        b_Vibrate = value;
        // Turning vibration on also makes the device vibrate at once.
        SoundManage.SetVibrate(b_Vibrate);

        if (b_Vibrate) {
            AndroidInterface.Instance.Vibrate(500);
        }
    }

    //调节音乐音量
    void onSliderChange_music(float value) {
        SoundManage.SetBGMVolume(value);
        // Every slider change is saved at once, including any change made by the slider
        // assignments in Init.
        DataHelper.Save("BGM_MUSIC_VOLUME",value);//保存音乐数据
    }

    //调节音效音量
    void onSliderChange_sound(float value) {
        SoundManage.SetSoundVolume(value);
        DataHelper.Save("BGM_SOUND_VOLUME", value);//保存音效数据
    }

    private void About() {
        na.transform.Find("setting_panel/about_panel").gameObject.SetActive(true);
        Text msg = na.transform.Find("setting_panel/about_panel/msg").GetComponent<Text>();
        if (!string.IsNullOrEmpty(AndroidInterface.Instance.aboutMsg)) {
            msg.text = AndroidInterface.Instance.aboutMsg;
        }
    }

    /// <summary>
    /// The about panel is not part of the check below, so Back still closes the view while only
    /// that panel is open.
    /// </summary>
    public override void Back() {
        //如果弹出那么界面，则不允许该界面关闭
        if (panel_contact.activeSelf || panel_exchange.activeSelf || panel_locate.activeSelf) {
            return;
        }
        base.Back();
    }
}
