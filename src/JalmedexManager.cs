/*
 * Tracks how long the player actively plays and reports it to a remote rewards service over HTTP
 * GET. Awake and every resume run initializeAPI, which schedules checkTap every 15 s and
 * sendToServer every 300 s, registers the device when the launch URL carries a device-id, and logs
 * in once per process. Touches seen in Update keep a static timer running; checkTap folds elapsed
 * time into playing_time and pauses after 15 s without a touch. sendData keeps one duration in
 * flight through sending_playing_time, and WaitForRequest subtracts it from playing_time only when
 * the reply reports success, then shows localized alerts for register and login replies.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Specialized;

public class JalmedexManager : MonoBehaviour
{
	private const bool debug = true;

	JalmedexAlert jalmedexAlert;
	
	//Current Schema being used ...
	string KGameSchema = string.Empty;
	
	// This is a response to the game asking if JalmeDex App is installed.
	// KGameJavaInterface will store JalmeDex App reply message in this attribute.
	string _PackageInstalledCheckerMessage = string.Empty;
	
	#region main_methods
	/// <summary>
	/// Shape of the JSON reply read by JsonUtility; type selects the branch in WaitForRequest and
	/// success picks the outcome within it.
	/// </summary>
	[Serializable] 
	class JalmedexResponse { 
		public bool success; 
		public string type; 
		public string message; 
	} 
	
	/// <summary>
	/// Runs on Awake and again on every resume, so CancelInvoke first clears the earlier repeating
	/// calls; without it each resume would add another pair of timers. The schema turns an
	/// identifier such as com.Example.Game into com_example_game and is sent with every data post.
	/// </summary>
	void initializeAPI()
	{
		//Set the Schema of the game from the application identifier ...
		KGameSchema=Application.identifier.Replace(".","_").ToLower();
		
		Debug.Log("Schema: " + KGameSchema);
		CancelInvoke();
		InvokeRepeating("checkTap",15.0f,15.0f);
		InvokeRepeating("sendToServer",300.0f,300.0f);
		

		//retrieving the url parameters
		string launchURL = CustomUrlSchemeAndroid.GetLaunchedUrl (true);
		string urlScheme = CustomUrlSchemeAndroid.GetLaunchedUrlScheme (true);
		string urlHost = CustomUrlSchemeAndroid.GetLaunchedUrlHost (true);
		string urlPath = CustomUrlSchemeAndroid.GetLaunchedUrlPath (true);
		string urlQuery = CustomUrlSchemeAndroid.GetLaunchedUrlQuery (true);
		
		string launchURLOutput = string.IsNullOrEmpty (launchURL) ? "URL is nothing..." : "URL is : " + launchURL;
		string urlSchemeOutput = string.IsNullOrEmpty (urlScheme) ? "Scheme is nothing..." : "Scheme is : " + urlScheme;
		string urlHostOutput = string.IsNullOrEmpty (urlHost) ? "Host is nothing..." : "Host is : " + urlHost;
		string urlPathOutput = string.IsNullOrEmpty (urlPath) ? "Path is nothing..." : "Path is : " + urlPath;
		string urlQueryOutput = string.IsNullOrEmpty (urlQuery) ? "Query is nothing..." : "Query is : " + urlQuery;
		
		Debug.Log (launchURLOutput);
		Debug.Log (urlSchemeOutput);
		Debug.Log (urlHostOutput);
		Debug.Log (urlPathOutput);
		Debug.Log (urlQueryOutput);
			
		// Registration happens only when the game was opened through a URL whose query holds a
		// non-empty device-id, e.g. a query of device-id=abc sends the operation
		// register&jalmedex-id=abc.
		if (!string.IsNullOrEmpty(launchURL))
		{
			NameValueCollection queryString = ParseQueryString(urlQuery);
			string device_id = queryString.Get("device-id");
			if (string.IsNullOrEmpty(device_id)){
				Debug.Log("empty device id");
			}else{
				register(device_id);
			}
			
		}

		// first_open is static, so login runs once per process even though initializeAPI repeats
		// on every resume.
		if (first_open) {
			login();
			first_open = false;
		}
	}
	
	/// <summary>
	/// start_time is set after initializeAPI, so the first checkTap 15 s later counts the time
	/// since load.
	/// </summary>
	void Awake()
	{
		initializeAPI();
		
		//timer ...
		start_time 	 = Time.time;
		pause		 = false;
	}
	#endregion
	
	#region timer
	/// <summary>
	/// Timer state is static so the static tapNotify can resume it. playing_time holds seconds not
	/// yet confirmed by the server, start_time marks the start of the current uncounted stretch,
	/// and sending_playing_time is the amount in flight, 0 when none.
	/// </summary>
	static float playing_time;
	static float sending_playing_time;
	static float start_time;
	static bool	 pause;
	static float last_tap_time;
	
	/// <summary>
	/// Going to background folds the open stretch into playing_time and tries to send it; coming
	/// back reschedules the timers and restarts the stretch from now.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
			{
					pauseTimer();
					sendToServer();
			}
		else
			{
					initializeAPI();

					//timer ...
					Debug.Log("start or restart time");
					resumeTimer();
			}
	}
	
	/// <summary>
	/// The stored time lets checkTap detect 15 s without any touch; a touch while paused restarts
	/// counting from this moment.
	/// </summary>
	public static void tapNotify(){
		
		last_tap_time  = Time.time;
		if (pause)
			resumeTimer();
		
	}
	
	/// <summary>
	/// Every 15 s, while running, adds the elapsed stretch and restarts it, e.g. start_time 10 and
	/// Time.time 25 add 15. If no touch came in the last 15 s the timer then pauses; because the
	/// stretch was just folded in, pauseTimer adds about zero.
	/// </summary>
	void checkTap()
	{
		if (!pause){
			if (start_time > 0){
				playing_time = playing_time + (Time.time - start_time);
			}
			start_time = Time.time;
		}
		
		Debug.Log("check Tap");
		Debug.Log("Current playing time: " + playing_time);
		if ((Time.time - last_tap_time)> 15)
		{
			pauseTimer();
		}
	}
	
	void sendToServer(){
		
		Debug.Log("send to server");
		sendData(playing_time);
	}
	
	/// <summary>
	/// Adds the open stretch only on the running-to-paused change; a second call while paused does
	/// nothing, so no time is counted twice.
	/// </summary>
	static void pauseTimer(){
		
		if (pause==false){
			Debug.Log("pause");
			if (start_time > 0){
				playing_time = playing_time + (Time.time - start_time);
			}
			pause = true;
		}
	}
	
	/// <summary>
	/// Adds nothing: the span between pause and resume is dropped because start_time restarts here.
	/// </summary>
	static void resumeTimer(){
		
		Debug.Log("resume");
		start_time = Time.time;
		pause=false;
	}
	#endregion
	
	#region data_sending
	/// <summary>
	/// Folds the last running stretch in before the final send; sendData still skips the send if
	/// another one is in flight.
	/// </summary>
	void OnApplicationQuit ()
		{
			if (!pause && start_time > 0){
				playing_time = playing_time + (Time.time - start_time);
				start_time=Time.time;
			}
			Debug.Log("quit - end time: " + playing_time);
			sendData(playing_time);
			
		}

			public void login(){

				sendPost("login");
			}
			
			/// <summary>
			/// Sends only positive durations and only when nothing is pending (sending_playing_time
			/// below 1). The value is kept so the reply can subtract what was sent; the query
			/// carries it truncated to whole seconds. bestScore stays -1 until sendBestScore is
			/// called.
			/// </summary>
			public void sendData(float duration){
				
				Debug.Log("duretion: " + duration);
				Debug.Log("sending_playing_time: " + sending_playing_time);
				if (duration>0 && sending_playing_time<1){
					sending_playing_time=duration;
					sendPost("data&duration="+ ((int)sending_playing_time) + "&bestScore=" + bestScore +"&gameschema=" + KGameSchema);
				}
				
			}
			
			/// <summary>
			/// The operation string carries extra query pairs, which sendPost places right after
			/// operation=.
			/// </summary>
			public void register(string device_id){
				
				string parameters = "register&jalmedex-id=" + device_id;
				sendPost(parameters);
			}
			
			
			/// <summary>
			/// Splits on &amp; and then on =; a piece without exactly one = is stored as a key with
			/// an empty value, e.g. a=1&amp;b gives a→1 and b→"", and x=1=2 gives x→"". Repeated
			/// keys are all added, and Get joins their values with commas.
			/// </summary>
			public static NameValueCollection ParseQueryString(string s)
			{
				NameValueCollection nvc = new NameValueCollection();
				
				// remove anything other than query string from url
				if (s.Contains("?"))
				{
					s = s.Substring(s.IndexOf('?') + 1);
				}
				
				foreach (string vp in Regex.Split(s, "&"))
				{
					string[] singlePair = Regex.Split(vp, "=");
					if (singlePair.Length == 2)
					{
						nvc.Add(singlePair[0], singlePair[1]);
					}
					else
					{
						// only one key with no value specified in query string
						nvc.Add(singlePair[0], string.Empty);
					}
				}
				
				return nvc;
			}
			
			
	#endregion
		
	#region networking
	/// <summary>
	/// Any frame with at least one touch counts as activity.
	/// </summary>
	void Update(){
		if (Input.touchCount > 0){
			tapNotify(); 
		}
    }
	
	/// <summary>
	/// Waits for the request to finish, then dispatches on the reply type. For a data reply that
	/// cannot be read, playing_time keeps the unsent amount, so it goes out again with the next
	/// send.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
			yield return www;
			Debug.Log("WWW Ok!: " + www.text);
			JalmedexResponse response = null;
			try {
				response = JsonUtility.FromJson<JalmedexResponse>(www.text);
			} catch (Exception) {
			}
			if (response == null || response.type == null){
				// A failed or unreadable send frees the way for the next one.
				if (www.url.Contains("operation=data"))
					sending_playing_time=0;
				yield break;
			}
			
			if (response.type.CompareTo("register")==0){
				Debug.Log("register callback: " + response.type);
				if (response.success){
					if (Application.systemLanguage == SystemLanguage.Italian){
						JalmedexAlert.showMessage("Jalmedex", "Benvenuto in Jalmedex, d'ora in poi accumulerai punti crediti nel tuo account."); 
					}else if (Application.systemLanguage == SystemLanguage.Spanish){
						JalmedexAlert.showMessage("Jalmedex", "¡Bienvenido a Jalmedex! A partir de ahora, acumulará créditos jugando este juego."); 
					}else{
						JalmedexAlert.showMessage("Jalmedex", "Welcome to Jalmedex! From now on, you'll accumulate credits playing this game."); 
					}
				}else{
					if (Application.systemLanguage == SystemLanguage.Italian){
						JalmedexAlert.showMessage("Jalmedex", "Registrazione a Jalmedex fallita."); 
					}else if (Application.systemLanguage == SystemLanguage.Spanish){
						JalmedexAlert.showMessage("Jalmedex", "Lo sentimos, el registro ha fallado."); 
					}else{
						JalmedexAlert.showMessage("Jalmedex", "Sorry, Jalmedex's registration failed."); 					
					}
				}
				
			}else if (response.type.CompareTo("login")==0){
				Debug.Log("login callback: " + response.type);
				if (response.success){
				}else{
					if (Application.systemLanguage == SystemLanguage.Italian){
						JalmedexAlert.showMessage("Jalmedex", "Per accumulare crediti in Jalmedex apri il gioco dalla sezione games dell'App Jalmedex."); 
					}else if (Application.systemLanguage == SystemLanguage.Spanish){
						JalmedexAlert.showMessage("Jalmedex", "Para acumular créditos en Jalmedex abrir el juego desde la sección Juegos."); 
					}else{
						JalmedexAlert.showMessage("Jalmedex", "To accumulate credits in Jalmedex open the game from the Games section."); 	
					}
				}
			} else if (response.type.CompareTo("data")==0){
				// On success the sent amount leaves playing_time, e.g. 320 counted and 300 sent
				// leaves 20 for later; on failure nothing is removed and the whole amount is sent
				// again.
				if (response.success){
					Debug.Log("playing time was: " + playing_time + " tolgo: " + sending_playing_time);
					playing_time = playing_time - sending_playing_time;
					sending_playing_time=0;
				}else{
					sending_playing_time=0;
				}
				}
	}
	
	/// <summary>
	/// Builds the query from the operation, the device identifier and Unix seconds, then appends
	/// code, the MD5 hex of those same parameters followed by a fixed suffix, so the server can
	/// recompute it. Returns true right away; the reply is handled later in WaitForRequest.
	/// </summary>
	public bool sendPost(string operation){
		
			string device_id = SystemInfo.deviceUniqueIdentifier;
			Debug.Log("Value of string is " + device_id);
			System.TimeSpan diff = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
			
			long timestamp = (long)diff.TotalSeconds;
			string value = "operation=" + operation +"&device-id=" + device_id + "&timestamp="+timestamp;
			string codeValue = value + "YOUR_SECRET_SALT";
			string code= GetHash(codeValue);
			string parameters = value+ "&code="+code;
			string url = "http://rewards.example/api/games.php?" + parameters;
			Debug.Log(url);
			WWW www = new WWW(url);
		        StartCoroutine(WaitForRequest(www));
          	return true;
	}
	
	/// <summary>
	/// Each byte becomes two lowercase hex digits, e.g. 0x0a becomes 0a, giving 32 characters for
	/// the 16-byte digest.
	/// </summary>
	private string GetHash(string usedString)
	{
		UTF8Encoding ByteConverter = new UTF8Encoding();
		byte[] HashValue, MessageBytes = ByteConverter.GetBytes(usedString);
		
		//Select Your Type
		System.Security.Cryptography.MD5CryptoServiceProvider CryptoTransformGetHash = new System.Security.Cryptography.MD5CryptoServiceProvider();
		HashValue = CryptoTransformGetHash.ComputeHash(MessageBytes);
		
		string strHex = "";
		for (int i = 0; i < HashValue.Length; i++)
		{
			strHex += System.Convert.ToString(HashValue[i], 16).PadLeft(2, '0');
		}
		return strHex.PadLeft(32, '0');
	}
	#endregion
	
	private static bool first_open = true;
	
	/// <summary>
	/// Only stores the score; it is sent with the next data post.
	/// </summary>
	public static void sendBestScore(long score)
	{
		bestScore=score;
	}
	static long bestScore=-1;
}
