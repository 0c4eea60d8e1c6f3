/*
 * Reads and writes PlayerPrefs under the key constants below. Each save writes to disk at once
 * with PlayerPrefs.Save. The string getters return null when the key is absent, and the flag
 * getters test only whether a key exists, never its stored value.
 */
using UnityEngine;

public static class PersistentData
{ 
	public const string _lastKnownPassword_Key = "LastKnownPassword";
	public const string _lastKnownUser_Key = "LastKnownUser";
	public const string _wantsSavedInfo_Key = "WantsSavedInfo";
	public const string _lastKnownCode_Key = "LastKnownCode";
	
	public const string _patch_1_6 = "Ptch16";
	
	public const string _trialExpireDate_Key = "ExpireDate";
	public const string _lastConnectionDate_key = "LastTimeConnected";
	public const string _lastTrialDate_key = "LastTimeTrial";
	
	public const string _UDTUsed_Key = "UDT_Used";
	
	public const string _secureFlag_Key = "Flag_Exists";

	//SAVING HELPER METHODS
	public static void saveDataString(string key, string val){
		PlayerPrefs.SetString(key,val);
		// Writing immediately keeps the value even if the app later stops without a normal quit.
		PlayerPrefs.Save();
	}
	public static void saveDataInt(string key, int val){
		PlayerPrefs.SetInt(key,val);
		PlayerPrefs.Save();

	}
	//  READING HELPER METHODS
	private static string readStoredString(string key)
	{		
		return PlayerPrefs.GetString(key);
	}
	
	private static int readStoredInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	
	private static bool keyExists(string key)
	{
		return PlayerPrefs.HasKey(key);
	}


//	GET METHODS
	
	public static bool getDoSecureCheck()
	{
		// Presence of the flag key, whatever its value, turns the check off; with no such key
		// stored this returns true.
		if(keyExists(_secureFlag_Key))
		{
			return false;
		}
		else
		{
			return true;
		}
	}
		
	public static bool getUDTUsed()
	{
		// A stored 0 still counts as used, since only the key's presence is tested.
		if(keyExists(_UDTUsed_Key))
		{			
			return true;
		}
		else
		{
			return false;
		}		
	}
	

	
	
	public static bool getHasStoredInfo()
	{		
		if(keyExists(_wantsSavedInfo_Key))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	
	//	LOGIN GET METHODS
	public static string getLastKnownUser()
	{
		// Checking HasKey first lets null mark a missing key, which GetString alone would report
		// as an empty string.
		if(keyExists(_lastKnownUser_Key))
		{
			return readStoredString(_lastKnownUser_Key);
		}
		else
		{
			return null;	
		}		
	}
		
	public static string getLastKnownPassword()
	{
		if(keyExists(_lastKnownPassword_Key))
		{			
			return readStoredString(_lastKnownPassword_Key);
		}
		else
		{
			return null;		
		}		
	}
	
	public static string getLastKnownCode()
	{
		if(keyExists(_lastKnownCode_Key))
		{
			return readStoredString(_lastKnownCode_Key);
		}
		else
		{
			return null;
		}
	}
		
    
    public static string	getLastKnownConnectionDate() {
        // Dates come back as the stored text, unparsed, or null.
        if ( keyExists (_lastConnectionDate_key) ) {
            return readStoredString (_lastConnectionDate_key);
        }else{
            return null;
        }
    }
         
    public static string	getLastKnownTrialDate() {
        if ( keyExists (_lastTrialDate_key) ) {
            return readStoredString (_lastTrialDate_key);
        }else{
            return null;
        }
    }
    
    public static string	getLastKnownTrialExpireDate() {
        if ( keyExists (_trialExpireDate_Key) ) {
            return readStoredString (_trialExpireDate_Key);
        }else{
            return null;
        }
    }
}
