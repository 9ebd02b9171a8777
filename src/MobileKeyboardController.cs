/*
 * Opens the touch-screen keyboard on request and returns the entered text to a caller by message.
 * ShowKeyBoard only stores the target SpriteText, the receiving script, the method name and a
 * length limit. The keyboard opens on the next FixedUpdate. Once the player finishes, the text is
 * cut to the limit, shown upper-cased and sent to the named method.
 */
using UnityEngine;


public class MobileKeyboardController : MonoBehaviour 
{
	
	private SpriteText spText;
    private string textInput = "NAME";
    private string textTitle = "TITLE";
    private string textOutput = "NAME";

	private bool openKeyBoard = false;

    private string methodToCall = string.Empty;
    private MonoBehaviour scriptToCall;
    private TouchScreenKeyboard keyboard = null;
	private int textLimit = 16;

	
    #region Events

	
    void FixedUpdate () 
    {
        if (openKeyBoard)
        {
            openKeyBoard = false;
            // Autocorrection, multiline, secure and alert are all off, and the starting text is
            // also passed as the placeholder.
            keyboard = TouchScreenKeyboard.Open(textInput, TouchScreenKeyboardType.ASCIICapable, false, false,false,false,textInput);
        }

        if (keyboard != null && keyboard.done)
        {
            textInput = keyboard.text;
            print("Keyboard Text: " + textInput);
            keyboard = null;

			// With a limit of 16, a 20-character entry keeps its first 16 characters. The receiver
			// gets the text in its original case.
			if(textInput.Length > textLimit)
				textInput = textInput.Substring(0,textLimit);
			
            spText.Text = textInput.ToUpper();
            scriptToCall.SendMessage(methodToCall,textInput);
        }
    }
	#endregion

    #region Methods

	public void ShowKeyBoard(SpriteText textRef, MonoBehaviour mono, string callback,int limit, string str = "ENTER TEXT", string title = "TITLE")
    {
        RRControllerKeyboard controller = RRInput.Instance.GetController(eControllerType.Keyboard) as RRControllerKeyboard;
        if (controller != null)
        {
            controller.OnlyNavWithArrows = true;
        }
        spText = textRef;
        textInput = str;
        textTitle = title;
        scriptToCall = mono;
        methodToCall = callback;
		textLimit = limit;
        openKeyBoard = true;
    }
	
#endregion
}
