using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;

public interface IBXListener
{
	void onAdExitClosed();
	void onAdLoseClosed();
	void onAdWinClosed();
	void onAdLoadClosed();
}

public class IxviRo : MonoBehaviour
{
	
	private const string XML_RESOURCES_PATH = "/Plugins/Android/res/";
	private const string XML_FILENAME = "strings.xml";
	static IxviRo s_instance;

	

	string _xmlFolder = string.Empty;

	string _defaultLanguage = string.Empty;

	string _data = string.Empty;
	XmlDocument _xmlDocument;

	[SerializeField]
	private bool m_debug;

	Action<bool> m_promptCallback;


	List<IBXListener> _bxListeners;

	public static IxviRo GetInstance(){
		return s_instance;
	}

	public bool Debugging {
		get { return m_debug; }
		set { m_debug = value;}
	}

	
	void Awake(){
		if( s_instance == null ){
			s_instance = this;
			DontDestroyOnLoad( gameObject );
			Initialize();
		}else{
			Destroy( gameObject );
		}
	}

	private void Initialize(){

		_bxListeners = new List<IBXListener>();
		_defaultLanguage = string.Empty;
		_xmlFolder = string.Empty;
		_data = string.Empty;
		_xmlDocument = null;

#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
					}
				}
			}
		}
#endif
		
	}

	public void EnterGame(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("EnterInGame");
					}
				}
			}
		}
#endif
	}

	public void ExitGame(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("ExitInGame");
					}
				}
			}
		}
#endif
	}

	public bool IsBannerShowing(){

		bool _showing = false;
		
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_showing = jc.CallStatic<bool>("IsBannerShowing");
					}
				}
			}
		}
#endif
		return _showing;
	}

	public void OnWin(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("OnWin", 1, 1);
					}
				}
			}
		}
#endif
	}

	public void OnLose(){
#if !UNITY_EDITOR
		Debug.Log("IxviRo.OnLose()");
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("OnDie", 1, 1);
					}
				}
			}
		}
#endif
	}
	public void OnLoaded(){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("OnLoaded");
					}
				}
			}
		}
		#endif
	}

	public void SetBannerPosition(int position){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("SetBannerPosition", position);
					}
				}
			}
		}
		#endif
	}

	public void OnEndTurn(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("OnCustomEvent");
					}
				}
			}
		}
#endif

	}
	
	public void OnExitGame(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("OnapplicationExit");
					}
				}
			}
		}
#endif
	}


	public void OnMoreGames(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("OnMoreGames");
					}
				}
			}
		}
#endif
	}

	public void OnPurchaseCompleted(){
#if !UNITY_EDITOR
		Debug.Log("IxviRo.OnPurchaseCompleted()");
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ) {
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ) {
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ) {
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("SetAdsEnabled", false);
					}
				}
			}
		}
#endif
	}

	public void SaveEvent(string aScreen ,string aCategory, string aAction, string aLabel){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("SaveEvent", aScreen, aCategory, aAction, aLabel);
						}
				}
			}
		}
		#endif
	}

	public void OnRate(string url){
		Application.OpenURL(url);
	}
	
	public void OnShare(string subject, string msg){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("Share", subject , msg, GetInstance().GetStringProperty("market_url","https://play.google.com/store/apps/details?id=com.example.game"));
					}
				}
			}
		}
#endif
	}

	public void Prompt(string title, string msg, Action<bool> callback){
		m_promptCallback = callback;
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("ShowMsgWithCB", title, msg, "IxviRo", "OnPromptResult");
					}
				}
			}
		}
#endif
	}
	
	void OnPromptResult(string param)
	{
		if(m_promptCallback != null)
		{
			m_promptCallback(bool.Parse(param));
		}
	}

	
	public void ShowGooglePlus()
	{
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("ShowGooglePlusOne");
					}
				}
			}
		}
#endif
	}
	
	public void HideGooglePlus()
	{
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("HideGooglePlusOne");
					}
				}
			}
		}
#endif
	}
	
	public void GPGLogin(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("InitGooglePlayServices");
					}
				}
			}
		}
#endif
	}
	
	public bool IsGPGAuthenticated(){
		bool _authenticated = false;
#if !UNITY_EDITOR
		
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_authenticated = jc.CallStatic<bool>("IsGooglePlayServicesConnected" );
					}
				}
			}
		}
#endif
		return _authenticated;
	}
	
	public void GPGShowLeaderboard(string id){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("ShowLeaderboard", id);
					}
				}
			}
		}
#endif
	}
	
	public void GPGShowLeaderboards(){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("ShowLeaderboards");
					}
				}
			}
		}
#endif
	}
	
	public void GPGReportScore(long score, string id){
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("SubmitScore", id, score);
					}
				}
			}
		}
#endif	
	}

	
	//achievements
	//GPShowAchievements
	//GPUnlockAchievement
	//GPUnlockIncrementalAchievement
	public void GPShowAchievements()
	{
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") )
					{
						jc.CallStatic("ShowAchievements");
					}
				}
			}
		}
#endif
	}
	
	public void GPUnlockAchievement(string aAchievementId)
	{
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ){
						jc.CallStatic("UnlockAchievement", aAchievementId);
					}
				}
			}
		}
#endif
	}
	
	public void GPUnlockIncrementalAchievement(string aAchievementId, int aIncrement)
	{
#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ){
						jc.CallStatic("UnlockIncrementalAchievement", aAchievementId, aIncrement);
					}
				}
			}
		}
#endif
	}

	public bool ShowRate(){
		return true;
	}

	public int GetRewardAmount(){
		int _result = 0;
		
	#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_result = jc.CallStatic<int>("NotificationReward_GetRewardAmount");
					}
				}
			}
		}
		#endif
		return _result;
	}
	
	public int GetRewardAmountAndShow(string aTitle, string aMessage){
		int _result = 0;

		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_result = jc.CallStatic<int>("NotificationReward_GetRewardAmountAndShow", aTitle, aMessage);
					}
				}
			}
		}
		#endif
		return _result;
	}

	public int GetIntProperty(string property, int defaultValue){
		int _result = defaultValue;
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_result = jc.CallStatic<int>("GetIntProperty", property, defaultValue);
					}
				}
			}
		}
		#endif
		return _result;
	}
	
	public string GetStringProperty(string property, string defaultValue){
		string _result = defaultValue;
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_result = jc.CallStatic<string>("GetStringProperty", property, defaultValue);
					}
				}
			}
		}
		#endif
		return _result;
	}

	public string GetLanguageValue(string property){
		string _result = string.Empty;
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_result = jc.CallStatic<string>("getBXvalues", property, "-" );
					}
				}
			}
		}
		#endif

		return _result;
	}

	public string GetApplicationLanguaje(){
		string _result = string.Empty;
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						_result = jc.CallStatic<string>("Getapplicationlanguaje" );
					}
				}
			}
		}
		#endif
		
		return _result;
	}


	
	


	public void SetApplicationLanguage(string aLanguaje){
		
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) )
			{
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) )
				{
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) 
					{
						jc.CallStatic("Setapplicationlanguage", aLanguaje);
					}
				}
			}
		}
		#endif
	}

	public void SetGameNotification(string title, string description, int time, int priority, int repeats, string iconName){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("AddGameNotification", title, description, time, priority, repeats, iconName);
					}
				}
			}
		}
		#endif
	}
	
	public void SetGameNotification(string title, string description, int time, int priority){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("AddGameNotification", title, description, time, priority, 0, string.Empty);
					}
				}
			}
		}
		#endif
	}


	public void SetGameNotificationActive(bool aActive){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("SetGameNotificationActive", aActive);
					}
				}
			}
		}
		#endif
	}
	
	public void ClearGameNotifications(){
		#if !UNITY_EDITOR
		using( AndroidJavaClass actClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) ){
			using( AndroidJavaObject activity = actClass.GetStatic<AndroidJavaObject>( "currentActivity" ) ){
				using( AndroidJavaObject context = activity.Call<AndroidJavaObject>( "getApplicationContext" ) ){
					using( AndroidJavaObject jc = new AndroidJavaClass("com.bridadex.IxviRo") ) {
						jc.CallStatic("ClearGameNotifications");
					}
				}
			}
		}
		#endif
	}

	//metodos List
	public void AddListener(IBXListener aListener){
		_bxListeners.Add(aListener);
	}
	
	public void RemoveListener(IBXListener aListener){
		foreach (IBXListener bx_l in _bxListeners) {
			if(bx_l == aListener){
				_bxListeners.Remove(bx_l);
				break;
			}
		}
	}
	
	public void RemoveAllListener(){
		_bxListeners.Clear();
	}
	
	void onAdLoadClosedResult(){
		foreach (IBXListener bx_l in _bxListeners) {
			bx_l.onAdLoadClosed();
		}
	}
	
	void onAdWinClosedResult(){
		foreach (IBXListener bx_l in _bxListeners) {
			bx_l.onAdWinClosed();
		}
	}
	
	void onAdLoseClosedResult(){
		foreach (IBXListener bx_l in _bxListeners) {
			bx_l.onAdLoseClosed();
		}
	}
	
	void onAdExitClosedResult(){
		foreach (IBXListener bx_l in _bxListeners) {
			bx_l.onAdExitClosed();
		}
	}

}
