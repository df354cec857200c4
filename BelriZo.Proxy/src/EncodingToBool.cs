/*
 * Extension method that treats every EncodingEnum value other than None as true.
 */
namespace BelriZo.Proxy
{
    public static class EncodingToBool
    {
        public static bool ToBool(this EncodingEnum encoding)
        {
            return encoding != EncodingEnum.None;
        }
    }
}
