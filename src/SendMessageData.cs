/*
 * Holds a message text with a user id and user name. The message is fixed at construction, while
 * the id and name remain settable.
 */
using UnityEngine;

public class SendMessageData {
	private string message;
	private string userId;
	private string userName;

	public SendMessageData(string message,string userId,string userName){
		this.message = message;
		this.userId = userId;
		this.userName = userName;
	}

	public string Message{
		get{
			return message;
		}
	}

	public string UserId{
		get{return userId;}
		set{userId = value;}
	}

	public string UserName{get{return userName;} set{userName = value;}}


	public override string ToString ()
	{
		return string.Format ("[SendMessageData: message={0}, userId={1}, userName={2}]", message, userId, userName);
	}
	





}
