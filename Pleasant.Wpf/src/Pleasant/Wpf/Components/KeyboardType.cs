/*
 * Four keyboard layouts: number pad, email, PromoKeyboard, and full keyboard.
 */
namespace Pleasant.Wpf.Components
{
    public enum KeyboardType
    {
        NumberPad,
        EmailKeyboard,
        PromoKeyboard,
        FullKeyboard
    }
}
