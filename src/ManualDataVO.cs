/*
 * Describes one downloadable manual as plain properties; only LanguageCode transforms what it is
 * given.
 */
using UnityEngine;

public class ManualDataVO {

	public string FileName { get; set; }
	public string ShortName { get; set; }
	public int CurrentVersion { get; set; }
	public int ManualType { get; set; }
	public int TranslationType { get; set; }
	
	private string _languageCode = string.Empty;

	public string LanguageCode { 
		get{ 
			return _languageCode;
		} 
		set
		{
			// Non-empty codes are stored lowercased ("EN" becomes "en") and an empty string
			// becomes "unknown"; a null value reaches ToLower and throws.
			if(value != string.Empty)
			{
				_languageCode = value.ToLower();
			}
			else
			{
				_languageCode = "unknown";
			}
		} 
	}

	public string FileDownloadPath { get; set; }
}
