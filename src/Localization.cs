/*
 * Provides translators keyed by subject and language, created when first requested.
 * AttemptDownload builds the file address and creates a translator from the empty mirror JSON so
 * it can be used at once. It stores the translator and starts a download that loads the real
 * dictionary when it arrives. runCount tracks active downloads, and WaitForTranslator waits until
 * none remain or 15 seconds pass. Initialize only resolves the language parameter; a second
 * instance that starts while loading waits for the first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Localization : Initializer {

    private bool _finished = false;
    public override bool finished {
        get { return _finished; }
    }
    
    public static string language = "us";

    public static string directory = "external/text/";
    public static string fileExtension = ".json.txt";

    /// <summary>
    /// JSON with an empty dictionary. Every new translator starts from it until its download fills
    /// it in, and the mirror translator is built from it.
    /// </summary>
    public const string mirrorFile = "{\"language\":\"mirror\",\"subject\":\"mirror\",\"dictionary\":{}}";
    
    /// <summary>
    /// Counts downloads in flight. It is decremented before the error check, so failed downloads
    /// also bring it back down.
    /// </summary>
    private static int runCount = 0;

    #region Internal
    
    private static Dictionary<string, Translator> translators = new Dictionary<string, Translator>();
    /// <summary>
    /// Each bundle is unloaded with false on quit, which leaves assets already loaded from it in
    /// place.
    /// </summary>
    private static List< AssetBundle > cleanupList = new List<AssetBundle>();
    
    private static Translator _mirror = null;
    private static Translator mirror{
        get{
            if( _mirror == null ){
                _mirror = new Translator( mirrorFile , "mirror" );
            }
            return _mirror;
        }
    }

    public static bool loadingFinished = false;
    private static bool loading = false;

    void OnApplicationQuit(){
        foreach( AssetBundle bundle in cleanupList ){
            bundle.Unload( false );
        }
    }

    private static IEnumerator WaitForTranslatorImpl(){
        // Stops when no downloads remain or the 15-second timer runs out, and warns only in the
        // second case.
        Timer t = new Timer( 15f );
        while( runCount > 0 && t ){
            yield return null;
        }
        if( t.expired )
            Debug.LogWarning( "Stopped waiting for translators because download took to long." );
    }

    public static Coroutine WaitForTranslator(){
        return Coroutines.Run( WaitForTranslatorImpl() );
    }
    #endregion
    
    #region DLC
    
    private static IEnumerator Download( Translator t , string address ) {
        WWW www = new WWW( address );
        runCount++;
        yield return www;
        runCount--;
        if( !string.IsNullOrEmpty( www.error ) ) {
            Debug.LogError( "Error downloading translator from: " + address + "\n" + www.error );
            yield break;
        }
        
        // On error the method returns before this line, so the translator keeps the empty mirror
        // dictionary.
        t.LoadDictionary( www.text , address );
    }
    
    #endregion
    
    #region Static

    private static Translator AttemptDownload( string subject , string language , string key ) {
        var sb = new StringBuilder();
        string platformPrefix = string.Empty;

        // Web player builds use a relative address. The editor and standalone builds use a file
        // URL under the data folder. Any other platform also gets no prefix.
        if( Application.platform == RuntimePlatform.OSXWebPlayer ||
            Application.platform == RuntimePlatform.WindowsWebPlayer ) {
            platformPrefix = string.Empty;
        }
        else if( Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            GameSettings.isStandalone ) {
            platformPrefix = "file://" + Application.dataPath + "/";
        }

        sb.Append(platformPrefix);
        sb.Append(directory);
        sb.Append( language );
        sb.Append(".");
        sb.Append(subject);
        sb.Append(fileExtension);
        // Example: no prefix, language "us" and subject "localization" give
        // "external/text/us.localization.json.txt".
        string address = sb.ToString();

        Translator t = new Translator( mirrorFile , address );
        
        // Replaces an existing entry if there is one, though GetTranslator calls this method only
        // for a missing key.
        if( translators.ContainsKey( key ) )
            translators[ key ] = t;
        else
            translators.Add( key , t );
        // Not awaited: the caller gets the translator immediately while the download runs.
        Coroutines.Run( Download( t , address ) );
        return t;
    }
    
	public static Translator GetTranslator() {
		return GetTranslator( "localization" );
	}

	/// <summary>
	/// Example key: "localization_us". The language is read at call time, so after it changes the
	/// same subject produces a new key and a new download.
	/// </summary>
	public static Translator GetTranslator( string subject ) {
		var sb = new StringBuilder( subject );
		sb.Append( "_" );
		sb.Append( language );
		string key = sb.ToString();

		if( translators.ContainsKey( key ) )
			return translators[ key ];

		return AttemptDownload( subject , language , key );
	}
    #endregion
    
	public override IEnumerator Initialize()
	{
		// Another instance is already resolving the language, so this one just waits for
		// loadingFinished.
		if( loading ) {
			yield return WaitUntilReady();
		}
		else {
			loading = true;
            yield return ParameterGetter.WaitForParameters();
            string newLang = ParameterGetter.GetParameter( "language" , language );
            if( !string.IsNullOrEmpty( newLang ) ) {
                language = newLang;
            }
            else {
                Debug.LogError( "Could not retrieve language parameter! Defaulting to '" + language + "'" );
            }
			loading = false;
		}
		// Set on both paths, so each instance reports finished once the language is known.
		loadingFinished = true;
		_finished = true;
	}

	public static Coroutine WaitUntilReady(){
		return Coroutines.Run( Wait() );
	}

	private static IEnumerator Wait(){
		while( !loadingFinished ) {
			yield return null;
		}
	}
}
