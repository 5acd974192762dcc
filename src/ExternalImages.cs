/*
 * Loads the textures listed in imagesToLoad from language-prefixed files and caches them in a
 * static dictionary keyed by identifier. Initialize waits while another instance is loading and
 * reads the "language" parameter. It then takes the queue from the front, giving each uncached
 * entry a clear 2x2 placeholder texture and running LoadImage, which downloads into that texture
 * and then stores it. The static downloading list and the loadingFinished flag let other code wait
 * through WaitForImage and WaitUntilReady. finished always reports true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Text;

public class ExternalImages : Initializer {
	public static string language = "us"; //default language
    /// <summary>
    /// Left as is except in the editor or standalone builds, where GetAddress overwrites it with a
    /// file URL under Application.dataPath on every call.
    /// </summary>
    public static string baseURL = string.Empty;
    public static string directory = "external/img/";
    
    /// <summary>
    /// LoadImage adds an identifier before it downloads and removes it afterwards, so a second
    /// request for the same identifier waits instead of fetching again.
    /// </summary>
    public static List<string> downloading = new List<string>();
    
    [Serializable]
    public class Image {
        public string identifier;
        public string fileName;
    }
    
    /// <summary>
    /// Consumed from the front by Initialize. Each entry is removed once handled, so the list is
    /// empty after a finished Initialize.
    /// </summary>
    public List< Image > imagesToLoad = new List<Image>();
    /// <summary>
    /// Shared by every instance. An identifier is added only after its download ends, even when the
    /// download reported an error, in which case the stored texture is still the clear placeholder.
    /// </summary>
    private static Dictionary< string , Texture2D > images = new Dictionary<string , Texture2D>();
    
    /// <summary>
    /// Set by any instance that finishes Initialize and never cleared in this class.
    /// </summary>
    public static bool loadingFinished = false;
    private static bool loading = false;

    /// <summary>
    /// Because this is always true, the inherited progress reports 1 even while images are still
    /// loading.
    /// </summary>
    public override bool finished{
        get{
            return true;
        }
    }
    
    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public override IEnumerator Initialize() {
		// A second instance that starts while another is loading waits for that load to end, then
		// loads its own images.
		while( loading ) {
			yield return null;
		}
		// Claims the shared flag so that another instance's Initialize waits in the loop above.
		loading = true;
        yield return ParameterGetter.WaitForParameters();
        string newLang = ParameterGetter.GetParameter( "language" , language );
        if( !string.IsNullOrEmpty( newLang ) ) {
            language = newLang;
        }
        else {
            Debug.LogError( "Could not retrieve language parameter! Defaulting to '" + language + "'" );
        }

		// Images load strictly one at a time, because each LoadImage is awaited before the next
		// entry is read.
		while(imagesToLoad.Count > 0)
		{
			Image img = imagesToLoad[0];

			// An identifier that is already cached is skipped without a download, so duplicate
			// entries load only once.
			if(!images.ContainsKey(img.identifier))
			{
				Texture2D holder = new Texture2D( 2 , 2 , TextureFormat.ARGB32 , false );
				holder.SetPixels( new Color[]{ Color.clear , Color.clear , Color.clear , Color.clear } );
				holder.wrapMode = TextureWrapMode.Clamp;
				holder.Apply();
				
				string address = GetAddress( img.fileName );
				yield return Coroutines.Run( LoadImage( img.identifier , holder , address ) );
			}
			
			imagesToLoad.RemoveAt(0);
		}
		loading = false;
		loadingFinished = true;
	}

    /// <summary>
    /// Calls the main overload with reload false, so an identifier that is already cached is not
    /// fetched again.
    /// </summary>
    private static IEnumerator LoadImage( string imageID , Texture2D img , string address ) {
        yield return Coroutines.Run( LoadImage( imageID , img , address , false ) );
    }

    /// <summary>
    /// Loads the image.
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="imageID">Image ID.</param>
    /// <param name="img">Image.</param>
    /// <param name="address">Address.</param>
    /// <param name="reload">If set to <c>true</c> reload.</param>
    private static IEnumerator LoadImage( string imageID , Texture2D img , string address , bool reload ) {
        // If another coroutine is already fetching this identifier, waits until it appears in the
        // dictionary.
        if( downloading.Contains( imageID ) ) {
            yield return WaitForImage( imageID );
        }

        // With reload true, the cached entry is dropped and fetched again. Otherwise the method
        // stops here without downloading.
        if( images.ContainsKey(imageID) ) {
            if( reload ) {
                images.Remove( imageID );
            }
            else {
                img = GetImage( imageID );
                yield break;
            }
        }

        downloading.Add( imageID );
        // Kept across scene loads, because the static cache outlives the scene that requested it.
        DontDestroyOnLoad(img);

        yield return Coroutines.Run( DownloadImage( img , address ) );
        
        downloading.Remove(imageID);
        images.Add( imageID , img );
    }

    /// <summary>
    /// Downloads the image.
    /// </summary>
    /// <param name="img">Image.</param>
    /// <param name="address">Address.</param>
    public static IEnumerator DownloadImage( Texture2D img , string address ) {
        // yield on the WWW object suspends the coroutine until the request completes or fails.
        WWW www = new WWW( address );
		yield return www;

        if( !string.IsNullOrEmpty( www.error ) ) {
            Debug.LogError( "EXTERNAL IMAGES: Error downloading image from: " + address + "\n" + www.error );
        }
        else {
            www.LoadImageIntoTexture( img );
        }
        // Disposed on both the error path and the success path.
        www.Dispose();
    }
    
    /// <summary>
    /// Gets the address.
    /// </summary>
    /// <returns>The address.</returns>
    /// <param name="filename">Filename.</param>
    public static string GetAddress( string filename )
    {
        // The editor and standalone builds read from disk next to the data folder. Other platforms
        // use whatever baseURL already holds.
        if(Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.WindowsEditor ||
            GameSettings.isStandalone ) {
            baseURL = "file://" + Application.dataPath + "/";
        }

        var sb = new StringBuilder();
        sb.Append(baseURL);
        sb.Append(directory);
        sb.Append( language );
        sb.Append(".");
        sb.Append(filename);
        return sb.ToString();
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <returns>The image.</returns>
    /// <param name="imageID">Image ID.</param>
    public static Texture2D GetImage( string imageID )
    {
        // Returns null with a warning for any identifier that is not stored yet, including one
        // that is still downloading.
        if(images.ContainsKey(imageID))
        {
            return images[imageID];
        }
        
        Debug.LogWarning( "Image " + imageID + " not loaded." );
        return null;
    }

	/// <summary>
	/// The returned coroutine ends once any instance sets loadingFinished, so other coroutines can
	/// yield on it.
	/// </summary>
	public static Coroutine WaitUntilReady(){
		return Coroutines.Run( Wait() );
	}

	private static IEnumerator Wait(){
		while( !loadingFinished ) {
			yield return null;
		}
	}

	public static Coroutine WaitForImage( string imageId ) {
		return Coroutines.Run( WaitImage( imageId ) );	
	}

	/// <summary>
	/// Polls every frame and never ends for an identifier that is never added.
	/// </summary>
	private static IEnumerator WaitImage( string id ) {
		while( !images.ContainsKey( id ) )
			yield return null;
	}
}
