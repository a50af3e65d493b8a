/*
 * Supported languages; each Description attribute holds the native display name, and +2 is simply
 * 2.
 */
using System.ComponentModel;

public enum Language
{
    [Description("English")]
    enUS = 0,
    [Description("简体中文")]
    zhCN = 1,
    [Description("繁體中文")]
    zhTW = +2
}
