/*
 * Edits a line of text from the physical keyboard into a SpriteText, with a blinking "|" cursor
 * kept at the end of the text. Open resets the state and switches the keyboard controller to
 * arrow-only navigation. Update applies typed characters and backspace each frame, and FixedUpdate
 * toggles the cursor and shows the text in upper case. Setting done strips the cursor and stops
 * both loops.
 */
using UnityEngine;

public class KeyboardController : MonoBehaviour 
{
	#region Static Variables
	
    /// <summary>
    /// Blink timing is counted in FixedUpdate steps. The cursor appears when the counter reaches 75
    /// and is removed at 150, where the counter restarts at 0.
    /// </summary>
    private static int BLINK_OFF = 150;
    private static int BLINK_ON = 75;
	#endregion
	
    public int maxChar = 0;
    public string inputText = string.Empty;
    private SpriteText spInputText;
    private bool hasDone = false;
    int blinkCount = 1;

	#region Events
   
	public void Open(string initText, SpriteText spText, int limit)
     {
		 RRControllerKeyboard controller = RRInput.Instance.GetController(eControllerType.Keyboard) as RRControllerKeyboard;
		 if (controller != null)
		 {
			 controller.OnlyNavWithArrows = true;
		 }
         hasDone = false;
         inputText = initText;
         maxChar = limit;
         spInputText = spText;
         spInputText.Text = inputText;
     }
    #endregion

    #region Methods

	public string text{ get {return inputText; } }
	
	public bool done 
	{ 
		get {  return hasDone; } 
		set 
		{  
			// Setting done drops the cursor character; the text keeps the case as typed.
			inputText = inputText.Replace("|", string.Empty);
			hasDone = value; 
		}
	}
	
	void Update () 
	{
		if(done)
			return;
		
        if (Input.anyKey)
        {
            string txt = Input.inputString;

            if (txt.Length == 0)
                return;

            if (txt.Contains("\b"))
            {
                // A shown cursor goes first, so the erase takes a typed character.
                inputText = inputText.Replace("|", string.Empty);
                if (inputText.Length > 0)
                {
                    // Setting the counter to BLINK_OFF makes the next FixedUpdate restart the
                    // blink cycle, which keeps the cursor hidden for a while after an erase.
                    blinkCount = BLINK_OFF;
                    inputText = inputText.Substring(0, inputText.Length - 1);
                }
            }
            else if (txt.Contains("\n") || txt.Contains("\r"))
            {
            }
            else if (inputText.Length <= maxChar)
            {
                // When the cursor is shown, it is taken off, the input is added, and the cursor is
                // put back so it stays last. The outer length check counts the cursor: with
                // maxChar 10, nine letters plus the cursor still accept one more, giving ten.
                if (inputText.Contains("|"))
                {
                    inputText = inputText.Substring(0, inputText.Length - 1);
                    inputText += txt;
                    inputText += "|";
                }
                else if (inputText.Length < maxChar)
                {
                    inputText += txt;
                }
            }
        }
	}

	void FixedUpdate ()
	{
        if (done || spInputText == null)
			return;
		
        if (blinkCount == BLINK_OFF)
        {
            if (inputText.Contains("|"))
            {
                // The cursor is kept as the last character, so dropping the last character removes
                // it.
                inputText = inputText.Substring(0, inputText.Length - 1);
            }
            blinkCount = 0;
        }
        else if (blinkCount == BLINK_ON && !inputText.Contains("|"))
        {
            inputText += "|";
        }
        // Only the shown text is upper-cased; inputText keeps the case as typed.
        spInputText.Text = inputText.ToUpper();
        blinkCount++;
	}
#endregion
}
