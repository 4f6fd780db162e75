using System;
using UnityEngine;
using LitJson;

/// <summary>
/// A server reply: { "type": code, "message": text, "data": { ... } }, encrypted like the request.
/// Parsing never throws: a transport error or text that is not a reply gives a failed result
/// with code 1000 and the text as its message.
/// </summary>
public class ResponseType
{
	public const int SUCCESS              = 0 ;
	public const int SYSTEM_ERROR         = 1 ;
	public const int TRIBAL_LOGIN_REQUEST = 2 ;
	public const int RELOGIN              = 3 ;
	public const int NOT_ALLOWED          = 4 ;
	public const int SOFT_RESTART         = 5 ;
	public const int SILENT_RELOGIN       = 6 ;
	public const int TIME_OUT             = 7 ;
	public const int UNREADABLE           = 1000 ; // 응답을 해석할 수 없음 (점검중 페이지 등)

	public enum ErrorType : int
	{
		SYSTEM_ERROR         = ResponseType.SYSTEM_ERROR ,
		TRIBAL_LOGIN_REQUEST = ResponseType.TRIBAL_LOGIN_REQUEST ,
		RELOGIN              = ResponseType.RELOGIN ,
		NOT_ALLOWED          = ResponseType.NOT_ALLOWED ,
		SOFT_RESTART         = ResponseType.SOFT_RESTART ,
		SILENT_RELOGIN       = ResponseType.SILENT_RELOGIN ,
		TIME_OUT             = ResponseType.TIME_OUT
	}

	public bool     isSuccess { get; private set; }
	public int      type      { get; private set; }
	public string   message   { get; private set; }
	public JsonData data      { get; private set; }

	public ResponseType(bool isSuccess, int type, string message)
	{
		this.isSuccess = isSuccess;
		this.type = type;
		this.message = message;
		this.data = new JsonData();
	}

	public ResponseType(DatabaseManager dbm, string text) : this(false, UNREADABLE, text)
	{
		try {
			JsonData reply = JsonMapper.ToObject(DBCommandBase.decrypt(text ?? string.Empty));
			type = JsonToValue.Int(reply, "type", UNREADABLE);
			message = JsonToValue.String(reply, "message", string.Empty);
			if (reply.ContainsKey("data") && reply["data"] != null)
				data = reply["data"];
			isSuccess = type == SUCCESS;
		} catch (Exception e) {
			Debug.LogWarning("Unreadable reply: " + e.Message);
		}
	}
}
