/*
 * Sends one server command as a coroutine. execute marks the status and runs send, which calls
 * transmit and then handles the parsed response according to the command's priority band: it may
 * show a dialog and reboot, log in again and resend, or soft-restart. transmit adds the member id
 * and login hash to the command's JSON, encrypts it with a shared static AES transform pair, and
 * posts it to serverURL plus targetAPI, retrying after a dialog whenever an attempt runs past the
 * timeout. getErrorMessage builds the text shown in those dialogs.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System;
using LitJson;

public class DBCommandBase 
{

	// 명령어 실행중을 나타내는 변수
	public enum Status : int
	{
		waiting   = 0 , // 대기중
		executing = 1 , // 실행중
		completed = 2   // 완료
	}

	/// <summary>
	/// send compares priority against these bounds. Values 0 to 9 get the pre-login checks, values
	/// 10 to 999 get the in-game handling, and 1000 or more skip response handling.
	/// </summary>
	public const int connectOptPriority = 0  ; // 연결 관련 작업은 이게 최우선순위 
	public const int loginOptPriority   = 10 ; // 로그인 관련 작업
	public const int tribalOptPriority  = 100 ; // 부족 관련 작업
	public const int chattingPriority   = 1000 ;

	/// <summary>
	/// Seconds, compared with the sum of Time.deltaTime in transmit.
	/// </summary>
	protected const float timeOut      = 29 ; // 타임아웃 시간

	public int    priority    { get; protected set; }
	
	protected DatabaseManager dbm;
	public    Status executing { get; protected set; }
	protected JsonData data;
	public    ResponseType result { get; protected set; }

	public static string serverURL { get; set; }

	public  static string resourceURL { get; set; }

	public string targetAPI { get; protected set; }
	public string apiDebugCode { get; protected set; }  // 실패 로그를 취합혀 쉽게 찾아내기 위한 디버깅 코드

	/// <summary>
	/// result stays null until a transmit finishes, so send's checks and getErrorMessage depend on
	/// transmit having run first.
	/// </summary>
	public DBCommandBase(DatabaseManager dbm)
	{
		this.dbm = dbm;
		this.executing = Status.waiting;
		this.data = new JsonData();
		this.result = null ; // 전송전
	}

	public virtual IEnumerator execute()
	{
		executing = Status.executing ;

		// Status becomes completed only after send finishes, including any relogin, dialog or
		// retry it waits on.
		yield return dbm.StartCoroutine(this.send());
		
		executing = Status.completed ;
	}

	protected IEnumerator send()
	{
		yield return dbm.StartCoroutine(this.transmit());

		if( priority < loginOptPriority ) // 로그인 이전 : 서버 점검중 감지
		{
			if( result.type == ResponseType.SYSTEM_ERROR 
				|| result.type == ResponseType.TRIBAL_LOGIN_REQUEST 
				|| result.type == ResponseType.RELOGIN 
				|| result.type == ResponseType.NOT_ALLOWED 
				|| result.type == ResponseType.UNREADABLE 
			) 
			{
				yield return dbm.StartCoroutine(SystemDialog.confirmDialog(getErrorMessage()));				
				DatabaseManager.reboot();
			}
		} 
		else if( priority < chattingPriority )
		{
			if( result.type == ResponseType.SYSTEM_ERROR 
				|| result.type == ResponseType.TRIBAL_LOGIN_REQUEST 
				|| result.type == ResponseType.NOT_ALLOWED 
			) 
			{
				yield return dbm.StartCoroutine(SystemDialog.confirmDialog(getErrorMessage()));
				DatabaseManager.reboot();
			}
			// The command is sent again after the login, and that second transmit replaces result,
			// so the checks below test the new response.
			if( result.type == ResponseType.RELOGIN ) // 재로그인
			{
				yield return dbm.StartCoroutine(DBCloginExt.login(dbm));
				yield return dbm.StartCoroutine(transmit());
			}
			if( result.type == ResponseType.SOFT_RESTART )
			{
				yield return dbm.StartCoroutine(SystemDialog.confirmDialog( getErrorMessage() ));
				DatabaseManager.softRestart();
			}
			if( result.type == ResponseType.SILENT_RELOGIN )
			{
				DatabaseManager.reboot();
			}
		}

	}
	
	IEnumerator transmit()
	{
		data ["member"] = new JsonData ();
		data ["member"] ["id"]			= dbm.id;
		data ["member"] ["loginHash"]	= dbm.loginHash.ToString();

		DBCommandBase.lastTransmitTime = DatabaseManager.now; // 마지막 전송시간 변경

		WWWForm form = new WWWForm();
		string jsonString = JsonMapper.ToJson(data);
		if( jsonString == null || jsonString == String.Empty)
		{
			// 실패
			Debug.LogWarning("Command jsonString is Null");
		}
		
		string encryptString = encrypt(jsonString);
		if( encryptString == null || encryptString == String.Empty)
		{
			// 실패
			Debug.LogWarning("Command encryptString is Null");
		}
		
		form.AddField("json", encryptString);
		bool isTimeOut;
		float timer;
		WWW www;
		while(true)
		{
			timer = 0;
			isTimeOut = false;
			 // A new WWW is created for each attempt with the same form, so a retry posts the same
			 // encrypted payload again.
			 www = new WWW (serverURL + targetAPI, form);
			while (!www.isDone) {
				timer += Time.deltaTime;
				if (timer > timeOut) {
					break;
				}
				yield return null;
			}
			if (timer > timeOut) {
				isTimeOut = true;
				www.Dispose ();
				yield return dbm.StartCoroutine (SystemDialog.confirmDialog (dbm.localeString (new object[]{ "connection", "retry" })));
				yield return new WaitForSeconds (0.5f);
			} else {
				break;
			}
		}
		if (isTimeOut) {
			result = new ResponseType (false, ResponseType.TIME_OUT, dbm.localeString (new object[]{ "connection", "timeout" }));
			yield break;
		} else if( !string.IsNullOrEmpty( www.error ) ) {
			result = new ResponseType(dbm, www.error) ;
		} else {
			result = new ResponseType(dbm, www.text) ;
		}
		www.Dispose ();
	}

	// 전송 실패 메세지 가져오기
	public virtual string getErrorMessage ()
	{
		string r ;

		// ErrorType values get a localized message keyed by the enum name. The exception is
		// SYSTEM_ERROR, which shows the server's message and also reports it. Other types show
		// result.message unchanged.
		if ( Enum.IsDefined( typeof( ResponseType.ErrorType ), result.type ) ) 
		{
			if( result.type == ResponseType.SYSTEM_ERROR )  
			{
				r = result.message;
				Debug.LogWarning(r);
				DBCsendErrorLogExt.sendErrorLog(dbm, r); // 서버로 시스템 에러 로그 전송
			}
			else
			{
				r = dbm.localeString(new object[] { "connection", ( ( ResponseType.ErrorType )result.type ).ToString() } );			
			}

		} else {
			r = result.message;		
		}

		// For example, with apiDebugCode "A3", now/1000 equal to 5000 and showId 42, the text ends
		// "<p>(A3-5000-42)". A null userInfo gives "<p>(A3-5000 showID error)", and showId 0 gives
		// "<p>(A3-5000)".
		r = r + "<p>(" + apiDebugCode + "-" + (DatabaseManager.now/1000); 
		if( dbm.userInfo == null ) 
		{
			r = r + " showID error"; 
		} else if( dbm.userInfo.showId >0 ) {
			r = r + "-" + dbm.userInfo.showId;
		}
		r = r + ")";

		return r;
	}

	// 암호화 키
	private const string keyString = "KEY_PLACEHOLDER_";
	/// <summary>
	/// Every command shares this pair, and createEncryptor rebuilds both when either one is missing
	/// or not reusable.
	/// </summary>
	private static ICryptoTransform encryptor;
	private static ICryptoTransform decryptor;
	public static string encrypt(string plaintext) 
	{
		if(encryptor == null || !encryptor.CanReuseTransform)
		{
			createEncryptor() ;
		}
		MemoryStream memStream = new MemoryStream();
	
		CryptoStream cryStream = new CryptoStream(
			memStream,
			encryptor,
			CryptoStreamMode.Write);

		byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(plaintext);
		cryStream.Write(strBytes, 0, strBytes.Length);
		cryStream.FlushFinalBlock();
		
		// The output is uppercase hex with two characters per byte, so the bytes 0x0A 0xFF become
		// "0AFF".
		return BitConverter.ToString(memStream.ToArray()).Replace("-", String.Empty);
	}
	
	public static string decrypt(string ciphertext, bool scrapUnencryptedText = false) 
	{
		if(decryptor == null || !decryptor.CanReuseTransform)
		{
			createEncryptor() ;
		}
		// Each pair of hex digits becomes one byte. If any pair is not valid hex, the input is
		// returned unchanged, or an empty string when scrapUnencryptedText is set.
		byte[] encryptedBytes = new byte[ciphertext.Length / 2];
		for(var i = 0; i < ciphertext.Length; i+=2){
			try{
				encryptedBytes[i/2] = Convert.ToByte(ciphertext.Substring(i, 2), 16);
			}catch{
				return scrapUnencryptedText ? String.Empty : ciphertext ;
			}
		}

		MemoryStream memStream = new MemoryStream(encryptedBytes);
		CryptoStream cryStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Read);

		byte[] strBytes = new byte[encryptedBytes.Length];
		int total = 0, read;
		while( (read = cryStream.Read(strBytes, total, strBytes.Length - total)) > 0 )
			total += read;

		string r = System.Text.Encoding.UTF8.GetString (strBytes);

		// The transform uses PaddingMode.Zeros, and the buffer is sized to the ciphertext, so
		// trailing zero bytes are removed here.
		r = r.TrimEnd( new char[] { '\0'} );

		return  r ;
	}
	
	private static void createEncryptor()
	{
		RijndaelManaged myRijndael = new RijndaelManaged();
	
		// The key is the UTF-8 bytes of keyString, so its byte length sets the AES key size.
		byte[] encKey = System.Text.Encoding.UTF8.GetBytes(DBCommandBase.keyString);
		byte[] encIV = new byte[16];
		myRijndael.Key = encKey;
		myRijndael.IV = encIV;
		myRijndael.Padding = PaddingMode.Zeros;
		
		encryptor = myRijndael.CreateEncryptor();
		decryptor = myRijndael.CreateDecryptor();
	}

	// 마지막 전송 시간 ( 디버깅용 )
	static public long lastTransmitTime = -1; // 마지막 전송시간

}
