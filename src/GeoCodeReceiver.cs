/*
 * Bridges native location lookups into the game. The static request methods push an ECodeType onto
 * a shared pending list, then ask SDKSoftTool to start the native call. The public instance
 * methods GetCoordinate, GetLocation and GetAddress take the text results. GetCoordinate serves
 * the earliest pending ComicLatLng or ClubLatLng entry by writing the parsed pair into the
 * matching post panel. GetLocation parses a comma-separated fix into SoftGlobal, settles the
 * province filter and flags the user record for update.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class GeoCodeReceiver : MonoBehaviour {

    /// <summary>
    /// Pending request kinds in the order requested, shared by every caller because it is static;
    /// GetCoordinate searches it from the front and removes the entry it serves.
    /// </summary>
    static List<ECodeType> codeList = new List<ECodeType>();

	void Start ()
    {
	
	}

	void Update ()
    {
	
	}

    /// <summary>
    /// 请求当前位置坐标
    /// </summary>
    public static void RequestLocation()
    {
        // Recorded before the native call so GetLocation has a matching entry to remove.
        codeList.Add(ECodeType.UserLocation);
        SDKSoftTool.StartLocation();
    }

    /// <summary>
    /// 查询地址
    /// </summary>
    public static void SearchAdress(ECodeType type, double latitude, double longitude)
    {
        codeList.Add(type);
        // The doubles are narrowed to float for the native call, so any precision beyond float is
        // lost.
        SDKSoftTool.StartReverseGeocode((float)latitude, (float)longitude);
    }

    /// <summary>
    /// 查询坐标
    /// </summary>
    public static void SearchLatLng(ECodeType type, string city, string area)
    {
        codeList.Add(type);
        SDKSoftTool.StartGeocode(city, area);
    }

    public void GetAddress(string text)
    {
        Debuger.Log(text);
    }

    public void GetCoordinate(string text)
    {
        Debuger.Log("GetCoordinate: "+text);
        // Only the first ComicLatLng or ClubLatLng entry is served per call; other kinds are
        // skipped, and when neither is pending the text is ignored.
        for (int i = 0; i < codeList.Count; i++)
        {
            if (codeList[i] == ECodeType.ComicLatLng)
            {
                // An empty result resets both coordinate slots to 0 instead of keeping the
                // previous values.
                if (text.Equals(string.Empty))
                {
                    for (int j = 0; j < 2; j++)
                    {
                        SoftManager.Singleton().panelComicPost.info.data.coordinate[j] = 0;
                    }
                }
                else
                {
                    // Expects "lat,lng", e.g. "30.6,104.1" fills slot 0 with 30.6 and slot 1 with
                    // 104.1; Double.Parse throws on non-numeric parts.
                    string[] coord = text.Split(',');
                    for (int j = 0; j < coord.Length; j++)
                    {
                        SoftManager.Singleton().panelComicPost.info.data.coordinate[j] = Double.Parse(coord[j]);
                    }
                }
                // Removing and then breaking keeps the loop index valid and makes one result
                // consume exactly one request.
                codeList.RemoveAt(i);
                break;
            }
            else if (codeList[i] == ECodeType.ClubLatLng)
            {
                if (text.Equals(string.Empty))
                {
                    for (int j = 0; j < 2; j++)
                    {
                        SoftManager.Singleton().panelAssociationPost.info.data.coordinate[j] = 0;
                    }
                }
                else
                {
                    string[] coord = text.Split(',');
                    for (int j = 0; j < coord.Length; j++)
                    {
                        SoftManager.Singleton().panelAssociationPost.info.data.coordinate[j] = Double.Parse(coord[j]);
                    }
                }
                codeList.RemoveAt(i);
                break;
            }
        }
    }

    public void GetLocation(string text)
    {
        Debuger.Log("GetLocation:   ~~~~~~~~~~~~   \n" + text);
        // Removes the first UserLocation entry if one exists; nothing changes when none is queued.
        codeList.Remove(ECodeType.UserLocation);
        // Fields are latitude, longitude, province, city, then address pieces; e.g.
        // "30.6,104.1,P,C,A,B" gives address "AB" because the pieces are joined without their
        // commas, and fewer than four fields throws.
        string[] content = text.Split(',');
        SoftGlobal.locationCoordinate[0] = float.Parse(content[0]);
        SoftGlobal.locationCoordinate[1] = float.Parse(content[1]);
        SoftGlobal.locationProvince      = content[2];
        SoftGlobal.locationCity          = content[3];
        SoftGlobal.locationAddress       = string.Empty;
        for (int i = 4; i < content.Length; i++ )
        {
            SoftGlobal.locationAddress += content[i];
        }

        // The filter province is only taken from the fix when none is set yet.
        if(SoftGlobal.fliterProvince.Equals(string.Empty))
        {
            SoftGlobal.fliterProvince = SoftGlobal.locationProvince;
        }
        if(SoftGlobal.fliterProvince.Equals(SoftString.DefaultAddress.Other))
        {
            SoftGlobal.fliterProvince = SoftString.DefaultAddress.China;
        }
        // Catches a province that is still empty, e.g. an empty filter copied from a fix whose
        // province field was empty ends up as SiChuan.
        if(string.IsNullOrEmpty(SoftGlobal.fliterProvince))
        {
            SoftGlobal.fliterProvince = SoftString.DefaultAddress.SiChuan;
        }

        UpdateUserLocation();
    }

    void UpdateUserLocation()
    {
        // Copies the fix onto the shared user record and sets the UpdateUser flag in updataList so
        // that record is marked for update.
        UserInfo userInfo           = SoftGlobal.userInfo;
        userInfo.coordinate         = SoftGlobal.locationCoordinate;
        userInfo.province           = SoftGlobal.locationProvince;
        SoftGlobal.updataList[EInfoType.UpdateUser] = true;
    }
}
