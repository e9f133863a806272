/*
 * Starts master-data loading on a shared FrameCoroutine and reports completion through a stored
 * callback. Initialize stores the callback, cancels any run in progress and starts coInitialize.
 * coInitialize calls LoadEnd, which takes and clears the callback before invoking it, so the check
 * after the yield finds nothing left to run. WebTest separately polls a web request and logs its
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prirerex;

public class MasterDB 
{
    static  FrameCoroutine    frameCoroutine;

    const string       MasterTableDir   = "/Archive/MasterDB/";
    static  Action       funcLoadEnd;

    static  AssetHolder  assetHolder = null;

    //--------------------------------------------
    // 初期化
    //--------------------------------------------
    static public void Initialize(Action funcEnd)
    {
        funcLoadEnd = funcEnd;

        // Any run in progress is cancelled before a new one starts; the FrameCoroutine is created
        // once and then reused.
        if( frameCoroutine != null ) frameCoroutine.Clear();
        else    frameCoroutine = new FrameCoroutine();
        frameCoroutine.Start( coInitialize() );
    }
    
    static public IEnumerator coInitialize()
    {
        Log.Info( "MasterDB.Initialize()" );
        LoadEnd();
        // By this point LoadEnd has already taken the callback, so the check below runs it only if
        // Initialize stored a new one during this frame.
        yield return 0;

        if( funcLoadEnd != null ) funcLoadEnd();
    }

    public static IEnumerator WebTest()
    {
        string url = "http://server.example:8080/gene/Login";
        WWW www = new WWW(url);

        while ( !www.isDone )
        {
            // Each loop yields the WWW and then one more frame, until isDone; reading the text
            // afterwards is wrapped so that a failure is logged instead of thrown.
            yield return www;
            yield return 0;
        }

        try {
            string str = www.text;

            Log.Info (string.Format ("WWW: {0}", str));
        } catch (Exception e) {     
            Log.Info (string.Format ("WWW error: {0}", e));
        }

    }

    static void LoadEnd()
    {
        Test();
        Action func = funcLoadEnd;
        // The field is cleared before the call, so the callback runs only once, and a callback
        // that calls Initialize again keeps the new callback it stores.
        funcLoadEnd = null;
        if( func != null ) func();
    }

    static void Test()
    {
    }
}
