/*
 * Runs WWW requests as coroutines on a hidden object that Instance makes on first use and that
 * survives scene loads. Send starts the wait, and the callback then gets the response text with a
 * null error, or a null text with the error.
 */
using UnityEngine;
using System.Collections;
using PRIDALIN;

namespace PRIDALIN
{
	//Helper Script of the PRIDALINHttpClient!
	//creates its own gameobject in run time
	public class PRIDALINHttpClientMonoBehaviour : MonoBehaviour
	{
		private static PRIDALINHttpClientMonoBehaviour instance = null;
		public static PRIDALINHttpClientMonoBehaviour Instance
		{
			get
			{
				if(instance == null)
				{
					GameObject obj = new GameObject("PRIDALINHttpClientMonoBehaviour");
					instance = obj.AddComponent<PRIDALINHttpClientMonoBehaviour>();
					obj.hideFlags = HideFlags.HideInHierarchy;
					DontDestroyOnLoad(obj);
				} 
				return instance;
			}
		}
		
		public delegate void OnWWWDone(string text,string error);
		
		public void Send(WWW www,OnWWWDone onWWWDone)
		{
			StartCoroutine(ActualSend(www,onWWWDone));
		}
		
		IEnumerator ActualSend(WWW www,OnWWWDone onWWWDone)
		{
			// Yielding the WWW resumes the coroutine only once the request has finished, so error
			// and text are final below.
			yield return www;
			if(www.error == null)
			{
				onWWWDone(www.text,null);
			}
			else 
			{
				onWWWDone(null,www.error);
			}
		}
	}
}
