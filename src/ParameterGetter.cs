using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParameterGetter : MonoBehaviour {

    public const string GAMEOBJECT_NAME = "Parameters";

	private static ParameterGetter _instance;
	/// <summary>
	/// First access creates a persistent object named GAMEOBJECT_NAME and asks the page for
	/// parameters; the page replies by sending a message to that object by name.
	/// </summary>
	public static ParameterGetter instance {
		get {
			if( _instance == null ) {
				GameObject go = new GameObject( GAMEOBJECT_NAME );
				_instance = go.AddComponent<ParameterGetter>();
				DontDestroyOnLoad( go );
				ObtainParameters();
			}
			return _instance;
		}
	}
	
	public static bool ready{ get; private set; }
	
	
	private static Dictionary<string, string> _parameters = new Dictionary<string, string>();
	private static Dictionary<string, string> parameters {
		get {
			// Reading before ReceiveParameters has run only warns; lookups then return the
			// default.
			if( !ready )
				Debug.LogWarning( "Not ready!" );
			return _parameters;
		}
	}
	
	public static Coroutine WaitForParameters() {
		return instance.StartCoroutine( instance._WaitForParameters() );
	}
	
	IEnumerator _WaitForParameters() {
		// Standalone builds get no page parameters, so there is nothing to wait for.
		if( GameSettings.isStandalone )
			yield break;
		// Waits at most 2 seconds; after that callers carry on with whatever parameters exist,
		// possibly none.
		Timer waitTimer = new Timer( 2f , true );
		while( !ready && waitTimer )
			yield return null;
		if( !ready )
			Debug.LogError( "Unable to retrieve parameters - wait time expired." );
	}
	
	/**************** 
	 ** STATIC USAGE * 
	 ****************/
	
	/**
	 * GetParameter 
	 * Obtains a parameter value based on the key name
	 * The value could be empty or null is the parameter hasn't been determined yet.
	 * 
	 * @key - the parameter's identifier
	 * @returns the value of the parameter requested
	 */
	public static string GetParameter( string key ) {
		return GetParameter( key , string.Empty );
	}
	
	/**
	 * GetParameter 
	 * Obtains a parameter value based on the key name.
	 * 
	 * @key - the parameter's identifier
	 * @defaultValue - the default to return if the parameter value is not defined.
	 * 
	 * @returns the value of the parameter requested
	 */
	public static string GetParameter( string key , string defaultValue ) {
		string value;
		if( parameters.TryGetValue( key , out value ) ) {
			return value;
		}
		return defaultValue;
	}
	
	/*******************
	 ** IMPLEMENTATION * 
	 *******************/
    
	private static void ObtainParameters() {
		Application.ExternalCall( "sendInitVariables" , GAMEOBJECT_NAME , "ReceiveParameters" );
	}
	
	//callback from the web where all the parameters are packaged and sent
	public void ReceiveParameters( string query ) {
		string decoded = WWW.UnEscapeURL( query );
		string[] groups = decoded.Split( '&' );
		foreach( string group in groups ) {
			string[] pair = group.Split( '=' );
			// Pairs without exactly one '=' are dropped. A repeated key keeps its last value.
			if( pair.Length == 2 ) {
				_parameters[ pair[ 0 ].Trim() ] = pair[ 1 ].Trim();
			}
		}
		ready = true;
		Debug.Log( "[PG] - Parameters received!" );
	}
}
