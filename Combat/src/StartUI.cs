/*
 * Plays the opening sequence: the company logo fades in and out, music starts, the game logo fades
 * in, the black backdrop clears and a pulsing prompt appears. After that any key starts a Steam
 * login: a session ticket is hex-encoded and posted to the server, and the returned user is handed
 * to GameManager. If Steam is not running, a confirm box offers to quit or to show the main menu
 * through OpenMain.
 */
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

    /// <summary>
    /// Set at the end of StartShow and cleared after the first key press, so SteamLogin runs once
    /// per prompt.
    /// </summary>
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

        // Each fade moves alpha by a fixed step per wait, about 100 steps per fade. Here 0.5 /
        // 0.005 = 100 steps of 0.01 take alpha from 0 to about 1. A WaitForSeconds lasts at least
        // one frame, so real durations run longer than the counters suggest.
        float comFadeTime = 0;
        float a = 0.0f;

        while (comFadeTime < 0.5f)
        {
            yield return new WaitForSeconds(0.005f);
            comFadeTime += 0.005f;
            a += 0.01f;

            comLogo.color = new Color(1, 1, 1, a);

        }
        comLogo.color = new Color(1, 1, 1, a);




        yield return new WaitForSeconds(1.0f);

        float comFadeOutAlpha = 1;
        while (comFadeOutAlpha > 0) { 
        
            yield return new WaitForSeconds(0.010f);
            comFadeOutAlpha -= 0.010f;
            comLogo.color = new Color(1, 1, 1, comFadeOutAlpha);
        }
        comLogo.color = new Color(1, 1, 1, comFadeOutAlpha);


        yield return new WaitForSeconds(0.5f);

        // The music loads asynchronously, and the game logo fade goes on without waiting for it.
        Singleton<BundleManager>.Instance.Load<AudioClip>(BundleConfig.AUDIO_MUSIC + 19, (AudioClip music) => {
            AudioManager.Instance.PlayMusic(music);
        });

        float gameLogoAlpha = 0;
        while (gameLogoAlpha < 1)
        {
            yield return new WaitForSeconds(0.010f);
            gameLogoAlpha += 0.010f;
            gameLogo.color = new Color(1, 1, 1, gameLogoAlpha);
        }
        gameLogo.color = new Color(1, 1, 1, gameLogoAlpha);


        float bgFadeTime = 0;
        float b = 1f;
        // Backdrop alpha drops 0.01 every 0.015 s, 100 steps from 1 to about 0.
        while (bgFadeTime < 1.5f)
        {
            yield return new WaitForSeconds(0.015f);
            bgFadeTime += 0.015f;
            b -= 0.01f;

            bgImage.color = new Color(0, 0, 0, b);

        }
        bgImage.color = new Color(0, 0, 0, b);


        float goFadeTime = 0;
        float c = 0.0f;

        while (goFadeTime < 0.2f)
        {
            yield return new WaitForSeconds(0.002f);
            goFadeTime += 0.002f;
            c += 0.01f;

            goT.color = new Color(1, 1, 1, c);

        }
        goT.color = new Color(1, 1, 1, c);


        // The prompt scales to 1.05 and back every 0.6 s, repeating without end.
        goT.transform.DOScale(1.05f, 0.6f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);


        isKey = true;
    }

    /// <summary>
    /// Fades the game logo and prompt from 1 to about 0 over 100 steps, then shows the main menu
    /// and slides it in.
    /// </summary>
    public IEnumerator OpenMain() {

        goT.transform.DOScale(1f, 0f).SetEase(Ease.Linear);

        float timeLeft = 0.5f;

        float alpha = 1f;
        while (timeLeft > 0f)
        {
            yield return new WaitForSeconds(0.005f);
            timeLeft -= 0.005f;

            alpha -= 0.01f;
            gameLogo.color = new Color(1, 1, 1, alpha);
            goT.color = new Color(1, 1, 1, alpha);

        }

        gameLogo.color = new Color(1, 1, 1, alpha);
        goT.color = new Color(1, 1, 1, alpha);

        mainUI.gameObject.SetActive(true);

        mainUI.OpenMenu();

    }



    #region SteamLogin


    /// <summary>
    /// Runs only when SteamManager is initialized; otherwise the player is asked whether to quit or
    /// go on to the menu.
    /// </summary>
    public void SteamLogin() {

        if (SteamManager.Initialized)
        {
            // Steam writes the ticket into the 1024-byte buffer and returns its real length in
            // m_pcbTicket, and only those bytes are copied.
            m_Ticket = new byte[1024];
            m_HAuthTicket = SteamUser.GetAuthSessionTicket(m_Ticket, 1024, out m_pcbTicket);
            if (m_HAuthTicket != HAuthTicket.Invalid && m_pcbTicket != 0)
            {
                byte[] realTicket = new byte[m_pcbTicket];
                Array.Copy(m_Ticket, realTicket, m_pcbTicket);

                // Produces hex text without separators, e.g. bytes 0x1A, 0x2B become "1A-2B" and
                // then "1A2B".
                string ticketString = BitConverter.ToString(realTicket).Replace("-", string.Empty);

                Dictionary<string, string> paramTable = new Dictionary<string, string>() {
                        { "ticket",ticketString }
                    };


                HttpManager.Post(GameConfig.SteamLogin, paramTable, (View.VUser user) =>
                {

                    // The ticket handle is cancelled once the server has answered.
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

    /// <summary>
    /// Performs the same steps as the callback in SteamLogin: cancel the ticket, record the user,
    /// then open the nickname panel or load the village.
    /// </summary>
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
