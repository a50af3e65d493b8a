using System.ComponentModel;

namespace GameExt
{
    public static class EnumExt
    {
        /// <summary>
        /// The member's [Description] text, or its name when it has none.
        /// </summary>
        public static string DESC(this System.Enum e)
        {
            var field = e.GetType().GetField(e.ToString());
            var attrs = field == null ? null : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attrs != null && attrs.Length > 0 ? attrs[0].Description : e.ToString();
        }
    }
}
