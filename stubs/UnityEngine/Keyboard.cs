// Stand-in for UnityEngine.TouchScreenKeyboard (device): the on-screen keyboard opened by the game
// stays open until the host types its text (the player's `keyboard TEXT`), which finishes it.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default,
        ASCIICapable
    }

    public class TouchScreenKeyboard
    {
        /// <summary>The keyboard on screen, if any.</summary>
        public static TouchScreenKeyboard open { get; private set; }

        public string text { get; set; }
        public bool done { get; private set; }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            open = new TouchScreenKeyboard { text = text };
            Debug.Log("Keyboard open: " + text);
            return open;
        }

        /// <summary>Host: the player types this text and presses done.</summary>
        public static void Finish(string text)
        {
            if (open != null)
            {
                open.text = text;
                open.done = true;
                open = null;
            }
        }
    }
}
