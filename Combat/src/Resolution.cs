/*
 * Screen resolutions numbered 0 to 9 in order of increasing width. Each Description holds the
 * display text "width * height", which matches the numbers in the member name.
 */
using System.ComponentModel;

public enum Resolution
{
      [Description("1024 * 768")]
      R_1024_768 =0,
      [Description("1152 * 846")]
      R_1152_846 =1,
      [Description("1280 * 800")]
      R_1280_800 =2,
      [Description("1360 * 768")]
      R_1360_768 =3,
      [Description("1366 * 768")]
      R_1366_768 =4,
      [Description("1400 * 1050")]
      R_1400_1050 =5,
      [Description("1440 * 900")]
      R_1440_900 =6,
      [Description("1600 * 900")]
      R_1600_900 =7,
      [Description("1680 * 1050")]
      R_1680_1050 =8,
      [Description("1920 * 1080")]
      R_1920_1080 = 9
}
