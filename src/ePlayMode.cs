///<summary>ePlayMode Enum is used for different Mode</summary>
//*******************************
// !NOTE!        UPDATE IF MODIFIED        //
//ePlayMode                //
//sSaveDataStructure            //
//This three sequence must be same        //
//*******************************/
public enum ePlayMode
{
	playmode_none = -1,
	playmode_career = 0,
	playmode_multiplayer,
	playmode_practice,
	playmode_tournament,
	playmode_tutorial,
	playmode_qty
};
