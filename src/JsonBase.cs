/*
 * Declares data shapes for account, profile, writing layout and social records, each Serializable
 * so Unity's serializer handles their public fields. UserInfoEx, through the empty ConfigData
 * base, bundles a profile with arrays of hobbies, roles, friends and messages.
 */
using UnityEngine;
using System;

[Serializable]
public class UserAuth
{
	public int userAuthID;
	
	public string name	;
	public string role;
	public string token;
}

[Serializable]
public class UserEx
{
	public int ID	;
	public string name;
	public string extra;
}

[Serializable]
public class  WritingHead      
{
	/// <summary>
	/// Field names and types form the serialized shape, so renaming a field changes which data
	/// binds to it.
	/// </summary>
	public string[] name;

}

[Serializable]
public class  WritingConfig      
{
	public int ID        ; 
	public string name   ; 
	/// <summary>
	/// These counts sit beside the images and txts arrays, and nothing here keeps them equal to
	/// those lengths.
	/// </summary>
	public int imageNum  ; 
	public int txtNum    ; 
	public WritingImageData[]  images;   
	public WritingTxtData[] txts      ;
}

[Serializable]
public class WritingImageData  
{ 
	public int index;                  
	public int width;                  
	public int height;                
	public string image;                
	public string imageUrl;
}
  
[Serializable]
public class WritingTxtData    
{
	public int index; 
	public int padding; 
	public string txt;
}

[Serializable]
public class UserInfo	
{
	public int ID;
	public int nameModify;
	public string face ;
	public string name ;
	public string grade ;
	public string career ;
	public string declare ;
	public int BP ;
	public int HP ;
	public int ATK ;
	public string mobile ;
	public string province ;
	public int gender ;
	public string extra ;
	/// <summary>
	/// Starts as a two-element array, so a fresh UserInfo holds two zeros rather than null.
	/// </summary>
	public float[] coordinate=new float[2];
}
	
[Serializable]
public class UserInfoEx : ConfigData
{
	public UserInfo userInfo ;
	public UserHobby[] userHobbies ;
	public RoleInfo[] userRoles ;
	public UserFriend[] userFriends ;
	public UserMessage[] userMessages ;
}

[Serializable]
public class UserHobby
{
	public int userID ;
	public string userName ;
	public int hobbyID ;
	public string hobbyName ;
	public int hobbyType ;
	public int roleID ;
	public string words ;
	public int infoState ;
	/// <summary>
	/// Position is kept as two floats here, unlike the coordinate array in UserInfo.
	/// </summary>
	public float lat ;
	public float lon ;
	public string extra ;
}

[Serializable]
public class UserFriend
{
	public int userID ;
	public string userName ;
	public int friendID ;
	public string friendName ;
	public string friendImage ;
	public string words ;
	public string extra ;
}

[Serializable]
public class UserMessage
{
	public int userID ;
	public string userName ;
	public int messageID  ;
	public int state  ;
	public string extra ;
}

[Serializable]
public class ConfigData
{
}
