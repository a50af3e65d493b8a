/*
 * Dialog for changing the player's nickname. Input is limited to 18 UTF-8 bytes as the player
 * types. Confirm rejects an empty name, a name with a space, or any character outside the allowed
 * set, in that order, each with its own tip. Only a name that passes all three checks is posted.
 * On success, it stores the name, asks for fresh user info and closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Life;
using View;
using System;
using System.Text.RegularExpressions;

public class UserModifyName : MonoBehaviour
{
    public InputField nameInput;
    byte[] tempByte;

    public Button cancel;
    public Button confirm;

    void Start()
    {
        cancel.onClick.AddListener(Cancel);
        confirm.onClick.AddListener(Confirm);

        nameInput.onValidateInput = _OnValidateInput;
    }

    private void OnEnable()
    {
        // Clears the field each time the dialog opens, so an earlier attempt doesn't show again.
        nameInput.text = string.Empty;
    }

    public void Confirm()
    {
        string name = nameInput.text;
        if (name == string.Empty)
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMENULL"));
            return;
        }

        if (name.Contains(" "))
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMESPACE"));
            return;
        };

        if (IsSpecialChar(name))
        {
            Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMESPECIAL"));
            return;
        }

        SetNickName set = new SetNickName();
        set.nickName = nameInput.text;
        HttpManager.PostWithResp(GameConfig.UserSetNickName, set, (resp) =>
        {
            switch (resp.code)
            {
                case Code.success:
                    // The posted name, not the field, which may have been edited while in flight.
                    GameManager.Instance.User.nickName = set.nickName;
                    Singleton<VillageController>.Instance.GetUserInfo();
                    Cancel();
                    break;
                // Codes other than success and param_error get no response here.
                case Code.param_error:
                    Singleton<TipsManager>.Instance.ShowNote(Localizer.GetText("GLOBAL_TIP_NAMEERROR"));
                    break;
            }
        });
    }

    /// <summary>
    /// Returns true when any character is outside CJK U+4E00–U+9FA5, ASCII letters or digits;
    /// "Ann_1" is true because of the underscore. An empty string also returns true, since + needs
    /// at least one character.
    /// </summary>
    public bool IsSpecialChar(string str)
    {
        Regex regex = new Regex(@"^[\u4E00-\u9FA5A-Za-z0-9]+$");
        return !regex.Match(str).Success; 
    }

    /// <summary>
    /// Returning '\0' makes the InputField drop the keystroke. CJK characters take 3 bytes in
    /// UTF-8, so six of them fill the 18-byte limit, and the limit also allows 18 ASCII characters.
    /// </summary>
    char _OnValidateInput(string text, int charIndex, char addedChar)
    {
        int byteLength = System.Text.Encoding.UTF8.GetBytes(text + addedChar).Length;
        if (byteLength > 18)
            return '\0';
        return addedChar;
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
