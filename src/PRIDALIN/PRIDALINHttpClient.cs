using System.Collections;
using UnityEngine;
using PRIDALIN;

namespace PRIDALIN
{
	/// <summary>
	/// Http client
	/// </summary>
	public class PRIDALINHttpClient
	{
		byte[] DataToSend = null;
		
		public string ContentType = "text/xml";
		
		string URL = string.Empty;
		
		public PRIDALINHttpClient(string url)
		{
			URL = url;
		}
		
		public void SendData(string data)
		{
			DataToSend = System.Text.Encoding.UTF8.GetBytes(data);
		}
		
		public void SendData(byte[] data)
		{
			DataToSend = data;
		}
		
		public delegate void OnResponseResponse(WWW www,bool success);
		
		public void GetResponse(OnResponseResponse onResponseResponse)
		{
			//iniatiate the request!
			//we are using the WWW here since its easy to handle the cookies this way!
			
			WWW www = null;
			
			if(DataToSend == null)
			{
				//if no data exists then send the rest cool!
				www = new WWW(URL);
			}else{
                //post with header!
                Hashtable headers = new Hashtable();
                headers["Content-Type"] = ContentType;
                www = new WWW(URL, DataToSend, headers);
			}
			
			PRIDALINHttpClientMonoBehaviour.Instance.Send(www,(text,error)=>{
					//found something!
					onResponseResponse(www,error == null);
				});
		}
	}
}
