//User defined callBack when server response come back
public delegate void ServerCallback(sServerResponse response);
/// <summary>
/// qty (3) counts the request targets. Values start at 0, so they can index per-target arrays.
/// </summary>
public enum eServerResuestFor
{
	score=0,
	combo,
	career,
	qty,
}
/// <summary>
/// qty (2) counts the request kinds, get and post.
/// </summary>
public enum eServerResuestType
{
	getdata=0,
	postdata,
	qty,
}
