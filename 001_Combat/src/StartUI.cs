using DG.Tweening;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartUI : BaseUI
{
    public Image bgImage;
    public Image comLogo;
    public Image gameLogo;
    public Text goT;
    public MainUI mainUI;

    public NameUI nameUI;

    private bool isKey;



    private byte[] m_Ticket;
    private uint m_pcbTicket;
    private HAuthTicket m_HAuthTicket;




    private void Start()
    {
        StartCoroutine(StartShow());
    }

    private void Update()
    {
        if (isKey && Input.anyKeyDown) {

            SteamLogin();
            isKey = false;
        }
    }


    public IEnumerator StartShow()
    {
        yield return new WaitForSeconds(0.2f);

        float num0 = 0;
        float a = 0.0f;

        while (num0 < 0.5f)
        {
            yield return new WaitForSeconds(0.005f);
            num0 += 0.005f;
            a += 0.01f;

            comLogo.color = new Color(1, 1, 1, a);

        }
        comLogo.color = new Color(1, 1, 1, a);




        yield return new WaitForSeconds(1.0f);

        float num1 = 1;
        while (num1 > 0) { 
        
            yield return new WaitForSeconds(0.010f);
            num1 -= 0.010f;
            comLogo.color = new Color(1, 1, 1, num1);
        }
        comLogo.color = new Color(1, 1, 1, num1);


        yield return new WaitForSeconds(0.5f);

        Singleton<BundleManager>.Instance.Load<AudioClip>(BundleConfig.AUDIO_MUSIC + 19, (AudioClip music) => {
            AudioManager.Instance.PlayMusic(music);
        });

        float num2 = 0;
        while (num2 < 1)
        {
            yield return new WaitForSeconds(0.010f);
            num2 += 0.010f;
            gameLogo.color = new Color(1, 1, 1, num2);
        }
        gameLogo.color = new Color(1, 1, 1, num2);


        float num3 = 0;
        float b = 1f;
        while (num3 < 1.5f)
        {
            yield return new WaitForSeconds(0.015f);
            num3 += 0.015f;
            b -= 0.01f;

            bgImage.color = new Color(0, 0, 0, b);

        }
        bgImage.color = new Color(0, 0, 0, b);


        float num4 = 0;
        float c = 0.0f;

        while (num4 < 0.2f)
        {
            yield return new WaitForSeconds(0.002f);
            num4 += 0.002f;
            c += 0.01f;

            goT.color = new Color(1, 1, 1, c);

        }
        goT.color = new Color(1, 1, 1, c);


        goT.transform.DOScale(1.05f, 0.6f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);


        isKey = true;
    }

    public IEnumerator OpenMain() {

        goT.transform.DOScale(1f, 0f).SetEase(Ease.Linear);

        float num = 0.5f;

        float color = 1f;
        while (num > 0f)
        {
            yield return new WaitForSeconds(0.005f);
            num -= 0.005f;

            color -= 0.01f;
            gameLogo.color = new Color(1, 1, 1, color);
            goT.color = new Color(1, 1, 1, color);

        }

        gameLogo.color = new Color(1, 1, 1, color);
        goT.color = new Color(1, 1, 1, color);

        mainUI.gameObject.SetActive(true);

        mainUI.OpenMenu();

    }



    #region SteamLogin


    public void SteamLogin() {

        if (SteamManager.Initialized)
        {
            m_Ticket = new byte[1024];
            m_HAuthTicket = SteamUser.GetAuthSessionTicket(m_Ticket, 1024, out m_pcbTicket);
            if (m_HAuthTicket != HAuthTicket.Invalid && m_pcbTicket != 0)
            {
                byte[] realTicket = new byte[m_pcbTicket];
                Array.Copy(m_Ticket, realTicket, m_pcbTicket);

                string ticketString = BitConverter.ToString(realTicket).Replace("-", string.Empty);

                Dictionary<string, string> paramTable = new Dictionary<string, string>() {
                        { "ticket",ticketString }
                    };


                HttpManager.Post(GameConfig.SteamLogin, paramTable, (View.VUser user) =>
                {

                    SteamUser.CancelAuthTicket(m_HAuthTicket);

                    GameManager.Instance.LoginSuccess(user);
                    if (user.nickName == null || user.nickName == string.Empty)
                    {
                        nameUI.gameObject.SetActive(true);
                        
                    }
                    else
                    {
                        Singleton<UIProgress>.Instance.LoadScene("Village");
                    }

                });


            }

        }
        else
        {

            //提示，让steam退出进行重连
            Singleton<TipsManager>.Instance.ShowConfirm("Steam未登录！", GameManager.Instance.Quit, () => StartCoroutine(OpenMain()));

        }


    }

    private void OnSteamLoginSuccess(View.VUser user)
    {

        SteamUser.CancelAuthTicket(m_HAuthTicket);

        GameManager.Instance.LoginSuccess(user);
        if (user.nickName == null || user.nickName == string.Empty)
        {
            nameUI.gameObject.SetActive(true);

        }
        else
        {
            Singleton<UIProgress>.Instance.LoadScene("Village");
        }

    }

    #endregion
}
