using PRIDALIN;

namespace PRIDALIN
{
	public class PRIDALINRequestBuilder
	{
		public enum Format
		{
			XML
		}
		
		Format currentFormat;
		
		string theMethodName;
		
		string theRequestString;
		
		public PRIDALINRequestBuilder(Format format,string methodName)
		{
			currentFormat = format;
			theMethodName = methodName;
			if(currentFormat == Format.XML)
			{
				//initialize string only if its xml
				theRequestString = string.Empty;
				theRequestString += "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n";
				theRequestString += "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">\n";
				theRequestString += "<soap:Body>\n";
				theRequestString += "<"+theMethodName+" xmlns=\"http://tempuri.org/\">\n";
			}
		}
		
		/// <summary>
		/// Used to find the text between two single tags find from to...
		/// </summary>
		/// <returns>
		/// The string betwnn the given from to tags.
		/// </returns>
		/// <param name='src'>
		/// the source string
		/// </param>
		/// <param name='findfrom'>
		/// Findfrom.
		/// </param>
		/// <param name='findto'>
		/// Findto.
		/// </param>
		static string Between(string src, string findfrom, string findto)
		{
			int startIndex = src.IndexOf(findfrom);
			int endIndex = startIndex < 0 ? -1 : src.IndexOf(findto,startIndex + findfrom.Length);
			
			if(startIndex < 0 || endIndex < 0)
				return string.Empty;
			
			return src.Substring(startIndex + findfrom.Length,endIndex - startIndex - findfrom.Length);
		}
		
		/// <summary>
		/// Used to find the result in the returning XML data (Faster than the xmlDocument call cuz this function does no xml parsing)...
		/// </summary>
		/// <returns>
		/// The XML result.
		/// </returns>
		/// <param name='data'>
		/// Data.
		/// </param>
		/// <param name='resultTag'>
		/// Result tag.
		/// </param>
		public static string GetXMLResult(string data,string resultTag)
		{
			return Between(data,"<"+resultTag+">","</"+resultTag+">");
		}
		
		
		
		public void AddData(string key,string value)
		{
			if(currentFormat == Format.XML)
			{
				//Add only if the format is xml
				theRequestString += "<"+key+">" + System.Security.SecurityElement.Escape(value) + "</"+key+">\n";
			}
		}
		
		public byte[] EncodeToBytes()
		{
			if(currentFormat == Format.XML)
			{
				//add the closing tags and encode to bytes
				string theEndingString = string.Empty;
				theEndingString += "</" + theMethodName + ">\n";
				theEndingString += "</soap:Body>\n";
				theEndingString += "</soap:Envelope>";
				
				return System.Text.Encoding.UTF8.GetBytes(theRequestString + theEndingString);
			}else{
				//return nothing if the format isnt supported!
				return null;
			}
		}
	}
}
