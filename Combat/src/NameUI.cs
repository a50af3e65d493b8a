/*
 * Lets a new player choose a nickname, checks it locally, then sends it to the server and loads
 * the Village scene once it is accepted.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class NameUI : BaseUI {


    public InputField nameInput;

    public Button start;


    private byte[] tempByte;

    private void Start()
    {
        nameInput.onValidateInput = _OnValidateInput;

        start.onClick.AddListener(Confirm);
    }

    /// <summary>
    /// Checks in order for empty, a space, then any character outside the allowed set. It shows a
    /// localized note and stops at the first failure.
    /// </summary>
    public void Confirm() {


        string nick = nameInput.text;

        if (nick == string.Empty) {

            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMENULL"));
            return;
        }

        if (nick.Contains(" ")) { 
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMESPACE"));
            return;
        }

        if (IsSpecialChar(nick)) { 
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMESPECIAL"));
            return;
        }

        View.SetNickName setNick = new View.SetNickName() { nickName= nameInput.text };
        HttpManager.PostWithResp(GameConfig.UserSetNickName, setNick, (Response resp) => {

            switch (resp.code) { 
                case Code.success:

                    // The local user copy changes only after the server accepts the name.
                    GameManager.Instance.User.nickName = setNick.nickName;

                    Singleton<UIProgress>.Instance.LoadScene("Village");


                    break;
                case Code.param_error:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMEERROR"));
                    break;
                     

            }

        });

        
    }

    //返回true表示包含特殊字符
    public bool IsSpecialChar(string str)
    {

        // Matches one or more characters from the CJK range U+4E00 to U+9FA5, Latin letters and
        // digits, and nothing else.
        Regex reg = new Regex("^[\u4E00-\u9FA5A-Za-z0-9]+$");//定义正则表达式

        return !reg.Match(str).Success;
    }



    //输入18个字节为UTF-8编码
    private char _OnValidateInput(string text, int charIndex, char addedChar)
    {
        // The limit counts UTF-8 bytes, not characters. A CJK character takes three bytes, so at
        // most 6 of them fit, or 18 ASCII letters. Returning '\0' makes the InputField drop the
        // typed character.
        if (System.Text.Encoding.UTF8.GetBytes(text + addedChar).Length > 18)
        {
            return '\0';
        }
        return addedChar;
    }

}
