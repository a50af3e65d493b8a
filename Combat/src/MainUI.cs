/*
 * Runs the title menu, whose toggles either act as one-shot buttons or open the account and
 * options panels. The action toggles turn themselves back off at once, and their handlers ignore
 * the false value that follows. Start game logs in with the credentials AccountPanel saved, then
 * either opens the nickname panel or loads the Village scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#region Menu

public class MainUI : BaseUI
{

    public AccountPanel accountPanel;
    public OptionsPanel optionsPanel;
    public NameUI namePanel;


    public Transform menu;

    public Toggle start;
    public Toggle account;
    public Toggle options;
    public Toggle web;
    public Toggle feedback;
    public Toggle exit;

    private void Start()
    {
        start.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(StartGame));
        account.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(Account));


        options.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(Options));
        web.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(Web));
        feedback.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(Feedback));
        exit.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(Exit));

    }


    /// <summary>
    /// Places the menu off to the right at x 960 and slides it to x 435 over half a second.
    /// </summary>
    public void OpenMenu()
    {
        menu.localPosition = new Vector3(960, 0, 0);
        menu.DOLocalMoveX(435, 0.5f);
    }

    public void StartGame(bool value)
    {
        if (value)
        {


            // Turned back off first so the toggle can be pressed again. The nested call with false
            // does nothing.
            start.isOn = false;


            string id = PlayerPrefs.GetString("ID", string.Empty);
            string psw = PlayerPrefs.GetString("PassWord", string.Empty);

            // Both values must be stored, and AccountPanel.Save writes them only when remember is
            // on.
            if (id == string.Empty || psw== string.Empty)
            {
                Singleton<TipsManager>.Instance.ShowNote("本地无账号数据记录！请前往账号管理注册或登录！");
                return;
            }

            HttpManager.PostWithResp<View.VUser>(GameConfig.UserLogin, new View.VUserLogin(id, psw), (Response<View.VUser> resp) => {


                switch (resp.code)
                {
                    case Code.success:

                        View.VUser userdata = resp.content;

                        GameManager.Instance.LoginSuccess(userdata);
                        if (userdata.nickName == null || userdata.nickName == string.Empty)
                        {
                            this.Name();
                        }
                        else
                        {
                            Singleton<UIProgress>.Instance.LoadScene("Village");

                        }



                        break;



                    // Any reply other than success shows the same note as having no saved account.
                    default:
                        Singleton<TipsManager>.Instance.ShowNote("本地无账号数据记录！请前往账号管理注册或登录！");
                        break;


                }
            });


        }

    }

    /// <summary>
    /// Shows or hides the panel to match the toggle, and resets it to the login tab each time it
    /// opens.
    /// </summary>
    public void Account(bool value)
    {

        accountPanel.gameObject.SetActive(value);
        if (value)
        {
            accountPanel.InitLogin();
        }


    }

    /// <summary>
    /// Unchecking the toggle runs Account(false), which hides the panel.
    /// </summary>
    public void CloseAccount() {

        account.isOn = false;
    }


    public void Name() {

        namePanel.gameObject.SetActive(true);
    }




    public void Options(bool value)
    {
        optionsPanel.gameObject.SetActive(value);
        if (value) {
            optionsPanel.InitOption();
        }

    }


    public void CloseOptions() {
        options.isOn = false;
    }

    public void Web(bool value)
    {
        if (value)
        {


            web.isOn = false;
        }

    }

    public void Feedback(bool value)
    {
        if (value)
        {


            feedback.isOn = false;
        }

    }

    public void Exit(bool value)
    {
        if (value)
        {


            exit.isOn = false;

            Application.Quit();
        }

    }



}
#endregion
