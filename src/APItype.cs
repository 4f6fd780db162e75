using System;

/// <summary>
/// Marks what kind of exchange a command's extension makes with the server.
/// </summary>
public static class APItype
{
	// 서버에서 데이터를 받아오는 요청
	[AttributeUsage(AttributeTargets.Class)]
	public class RequestingData : Attribute { }

	// 서버에 알리고 응답을 확인하는 요청
	[AttributeUsage(AttributeTargets.Class)]
	public class InformServerWithACK : Attribute { }

	// 서버에 알리기만 하는 요청
	[AttributeUsage(AttributeTargets.Class)]
	public class InformServerWithoutACK : Attribute { }
}
