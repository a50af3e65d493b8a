/*
 * Drives the account window's login and registration tabs: it sends credentials to the server
 * through HttpManager, saves them in PlayerPrefs when a remember toggle is on, and routes each
 * per-field server error to a matching Text. MainUI.Account calls InitLogin every time the window
 * opens, which reloads saved credentials and selects the login tab. Registration needs an emailed
 * code first, and Check starts a 60-second lock on the code button. A successful Register logs in
 * at once with the same email and password. Both login paths end by either opening the nickname
 * panel through MainUI or loading the Village scene.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class AccountPanel : MonoBehaviour
{
    /// <summary>
    /// Prefixes joined to a server error key to pick the label in errorTexts for the tab that sent
    /// the request.
    /// </summary>
    private const string Regist_Pre = "Regist";
    private const string Login_Pre = "Login";


    private MainUI mainUI;

    public Toggle[] types;
    public GameObject[] panel;

    public Button close;


    /// <summary>
    /// Error labels in a fixed order that Awake reads by index 0 to 5, so the list needs at least
    /// six entries or Awake throws.
    /// </summary>
    public List<Text> texts=new List<Text>();

    /// <summary>
    /// Maps prefix plus server field key to its label. For example, a login reply with key
    /// "password" looks up "Loginpassword" and gets texts[1].
    /// </summary>
    private Dictionary<string, Text> errorTexts=new Dictionary<string, Text>();


    #region Login

    public InputField idL;

    public InputField pswL;

    public Toggle rememberL;

    public LinkButton forgetL;

    public Button loginL;

    #endregion


    #region Regist

    public InputField idR;

    public Button get;

    public Text second;

    public InputField pswR;

    public InputField sureR;

    public InputField check;

    public Toggle rememberR;

    public Button loginR;

    public Toggle pact;

    #endregion



    public void Awake()
    {


        // Kept so Close and the login callbacks can call back into the menu.
        mainUI =Singleton<UIManager>.Instance.Get<MainUI>();



        close.onClick.AddListener(Close);



        // Each tab toggle shows or hides the panel at the same index to match its isOn value.
        types[0].onValueChanged.AddListener((bool isOpen) => {
            panel[0].SetActive(isOpen);
        });

        types[1].onValueChanged.AddListener((bool isOpen) => {
            panel[1].SetActive(isOpen);
        });


        // Underlines the forgot-password and agreement labels and makes them clickable links to
        // their pages.
        forgetL.CreateLink(forgetL.GetComponentInChildren<Text>(), ForgetPassWord);
        pact.GetComponent<LinkButton>().CreateLink(pact.GetComponentInChildren<Text>(), OpenPact);



        loginL.onClick.AddListener(Login);
        loginR.onClick.AddListener(Register);

        get.onClick.AddListener(Check);


        errorTexts.Add("Loginemail", texts[0]);
        errorTexts.Add("Loginpassword", texts[1]);
        errorTexts.Add("Registemail", texts[2]);
        errorTexts.Add("Registpassword", texts[3]);
        errorTexts.Add("RegistconfirmPassword", texts[4]);
        errorTexts.Add("Registcode", texts[5]);



    }

    private void Start()
    {
        
    }
    /// <summary>
    /// Runs each time the window opens: fills in saved credentials, selects the login tab, and
    /// resets the code button to clickable with the countdown hidden.
    /// </summary>
    public void InitLogin() {

        Read();
        types[0].isOn = true;


        get.interactable = true;
        get.transform.Find("Text").GetComponent<Text>().enabled=true ;
        second.enabled = false;


    }

    /// <summary>
    /// Clears the stored credentials, so MainUI.StartGame then finds none and asks the player to
    /// log in.
    /// </summary>
    public void ReSet() {

        PlayerPrefs.SetString("ID",string.Empty);
        PlayerPrefs.SetString("PassWord",string.Empty);
    }

    /// <summary>
    /// Writes under the same "ID" and "PassWord" keys that Read and MainUI.StartGame read back.
    /// </summary>
    public void Save(string id,string psw) {

        PlayerPrefs.SetString("ID",id);
        PlayerPrefs.SetString("PassWord", psw);
    }

    /// <summary>
    /// Only non-empty saved values overwrite the fields, so an empty store leaves whatever is
    /// already typed.
    /// </summary>
    public void Read() {

        string id=PlayerPrefs.GetString("ID",string.Empty);
        if (id != string.Empty) { 
            idL.text=id;
        }

        string psw = PlayerPrefs.GetString("PassWord", string.Empty);
        if (psw != string.Empty)
        {
            pswL.text = psw;
        }
    }



    #region Login

    /// <summary>
    /// Posts the typed id and password. The reply is handled in the callback, and reply codes other
    /// than the three below do nothing.
    /// </summary>
    public void Login() {

        string user = idL.text;
        string password = pswL.text;


        HttpManager.PostWithResp<View.VUser>(GameConfig.UserLogin, new View.VUserLogin(user, password), (Response<View.VUser> resp) => {
            switch (resp.code)
            {
                case Code.success:
                    //用户名和密码保存
                    if (rememberL.isOn) { 
                        // Saved only after the server accepts them, so a rejected login never
                        // overwrites stored credentials.
                        Save(user, password);
                    }
                    View.VUser userData= resp.content;

                    GameManager.Instance.LoginSuccess(userData);

                    // An account without a nickname must choose one before entering the village.
                    if (string.IsNullOrEmpty(userData.nickName))
                    {
                        mainUI.Name();
                    }
                    else { 
                        Singleton<UIProgress>.Instance.LoadScene("Village");
                    }
                    break;


                case Code.login_fail:

                    // A wrong id or password is reported under the password field only.
                    StartCoroutine(ShowError("账号或密码错误！请重新输入！", errorTexts["Loginpassword"]));

                    break;
                case Code.param_error:

                    // Each field error goes to its login-tab label, and keys that have no label
                    // are skipped.
                    for (int i = 0; i < resp.errors.Count; i++)
                    {
                        ParamError error = resp.errors[i];

                        string key = Login_Pre + error.key;

                        if (errorTexts.ContainsKey(key))
                        {
                            StartCoroutine(ShowError(error.msg, errorTexts[key]));
                        }
                    }

                    break;
            }
        });
    }

    /// <summary>
    /// Asks the server to email a verification code to the registration address. On success the
    /// code button locks for 60 seconds through ReadSecond.
    /// </summary>
    public void Check() {

        View.MailCheck checkEmail = new View.MailCheck() { email = idR.text };

        HttpManager.PostWithResp(GameConfig.UserEmailValidate, checkEmail, (Response resp) => {
            switch (resp.code) {
                case Code.success:
                    StartCoroutine(ReadSecond());

                    Singleton<TipsManager>.Instance.ShowNote("验证码已发送至您的邮箱，请注意查收！");

                    break;
                case Code.param_error:

                    for (int i = 0; i < resp.errors.Count; i++)
                    {
                        ParamError error = resp.errors[i];

                        string key = Regist_Pre + error.key;

                        if (errorTexts.ContainsKey(key))
                        {
                            StartCoroutine(ShowError(error.msg, errorTexts[key]));
                        }
                    }

                    break;
            }


        });
    }

    #endregion

    #region Regist

    public void Register() {

        string email= idR.text;
        string password = pswR.text;
        string confirmPassword= sureR.text;
        string code = check.text;

        // The agreement toggle is checked before any request is sent. Without it only a note is
        // shown.
        if (!pact.isOn) {


            Singleton<TipsManager>.Instance.ShowNote("请阅读并同意卖身契条款内容！");

            return;
        }

        HttpManager.PostWithResp(GameConfig.UserRegist, new View.VUserRegist(email, password, confirmPassword, code), (Response resp) => {

            switch (resp.code) {
                case Code.success:

                    //用户名和密码保存
                    if (rememberR.isOn)
                    {
                        Save(email, password);
                    }

                    // The new account is logged in straight away with the same credentials, and
                    // only a success reply to that login is acted on.
                    HttpManager.PostWithResp<View.VUser>(GameConfig.UserLogin, new View.VUserLogin(email, password), (Response<View.VUser> loginResp) => {

                        switch (loginResp.code) {
                            case Code.success:
                                View.VUser user = loginResp.content;

                                GameManager.Instance.LoginSuccess(user);

                                if (user.nickName == null || user.nickName == string.Empty)
                                {

                                    mainUI.Name();
                                }
                                else
                                {
                                    Singleton<UIProgress>.Instance.LoadScene("Village");
                                }



                                break;
                        }

                    });


                    break;
                case Code.param_error:

                    for (int i = 0; i < resp.errors.Count; i++)
                    {
                        ParamError error = resp.errors[i];

                        // Registration errors use the Regist prefix, so they land on the
                        // registration-tab labels.
                        string key = Regist_Pre + error.key;

                        if (errorTexts.ContainsKey(key))
                        {
                            StartCoroutine(ShowError(error.msg, errorTexts[key]));
                        }
                    }

                    break;
            }

           
        });



    }

    #endregion

    /// <summary>
    /// Shows the message on the given label for two seconds, then empties it. It runs as a
    /// coroutine on this panel.
    /// </summary>
    private IEnumerator ShowError(string s,Text text)
    {
        text.text = s;
        yield return new WaitForSeconds(2.0f);
        text.text = string.Empty;
    }

    /// <summary>
    /// Locks the code button and swaps its label for a counter showing 60 down to 1, one step per
    /// second. After about 60 seconds the button and its label come back.
    /// </summary>
    public IEnumerator ReadSecond()
    {
        get.interactable = false;
        Text text=get.transform.Find("Text").GetComponent<Text>();
        text.enabled=false ;
        second.enabled = true;
        int secondsLeft = 60;
        
        while (secondsLeft > 0) { 
            
            second.text = secondsLeft.ToString();
            yield return new WaitForSeconds(1.0f);
            secondsLeft--;

        }
        get.interactable = true;
        text.enabled = true;
        second.enabled = false;


    }



    public void ForgetPassWord() {


        Application.OpenURL(GameConfig.ForgetPassWord);
    }

    public void OpenPact() {

        Application.OpenURL(GameConfig.ReadPact);
    }


    /// <summary>
    /// Unchecks MainUI's account toggle, whose handler then hides this panel.
    /// </summary>
    public void Close()
    {
        mainUI.CloseAccount();
    }


}
